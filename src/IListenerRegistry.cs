/*
 * Registers a callback with zero, one or two arguments and returns a handler constrained to match.
 * The handler is an IPlainCallbackSource, an IValueListener or an ICallbackSetter.
 */
using System;

internal interface IListenerRegistry
{
    Handler RegisterListener<Handler, CallBackArg>(Action<CallBackArg> callback) where Handler : IValueListener<CallBackArg>;
    Handler RegisterListener<Handler, CallBackArg1, CallbackArg2>(Action<CallBackArg1, CallbackArg2> callback) where Handler : ICallbackSetter<CallBackArg1, CallbackArg2>;
    Handler RegisterListener<Handler>(Action callback) where Handler : IPlainCallbackSource;
}
