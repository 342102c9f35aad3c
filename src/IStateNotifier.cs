using System;

/// <summary>
/// Tells its listeners when the state it watches changes.
/// </summary>
internal interface IStateNotifier
{
    void AddListener(Action<IStateNotifier.StateNotifierEvent> listener);

    enum StateNotifierEvent
    {
        Activated
    }
}
