using System;

/// <summary>
/// Tells its listeners each state change it is given.
/// </summary>
internal sealed class StateNotifier : IStateNotifier
{
    Action<IStateNotifier.StateNotifierEvent> _listeners;

    public void AddListener(Action<IStateNotifier.StateNotifierEvent> listener)
    {
        _listeners += listener;
    }

    public void Notify(IStateNotifier.StateNotifierEvent stateEvent)
    {
        if (_listeners != null)
            _listeners(stateEvent);
    }
}
