/*
 * Declares small event and callback interfaces. Two of them set a plain or two-argument callback
 * and are also event subscribers. One adds and removes listeners for a first and a second uint
 * value. The last adds and removes start listeners and adds finish listeners, which receive the
 * game session.
 */
using System;

internal interface IPlainCallbackSource : IEventSubscriber
{
    void RegisterCallback(Action callback);
}

internal interface IUintEventSource
{
    void AddOnFirstValue(Action<uint> listener);
    void RemoveOnFirstValue(Action<uint> listener);
    void AddOnSecondValue(Action<uint> listener);
    void RemoveOnSecondValue(Action<uint> listener);
}

internal interface IActionEventSource
{
    void AddOnStarted(Action listener);
    void RemoveOnStarted(Action listener);
    void AddOnFinished(Action<IGameSession> listener);
}

internal interface ICallbackSetter<T0, T1> : IEventSubscriber
{
    void SetCallBack(Action<T0, T1> callback);
}
