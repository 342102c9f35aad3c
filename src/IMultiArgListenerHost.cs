/*
 * Extends EventListener with overloads that attach parameterless or two-argument callbacks, each
 * returning a listener constrained to match.
 */
using System;

internal interface IMultiArgListenerHost : EventListener
{
    TListener AttachListener<TListener>(Action callback) where TListener : IPlainCallbackSource;
    TListener AttachListener<TListener, TData1, TData2>(Action<TData1, TData2> callback) where TListener : ICallbackSetter<TData1, TData2>;
}
