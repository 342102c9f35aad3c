using System;

/// <summary>
/// Tells its actions when the local player leaves the battle.
/// </summary>
sealed class BattleLeftObserver
{
    Action _actions;

    public void AddAction(Action action)
    {
        _actions += action;
    }

    public void RemoveAction(Action action)
    {
        _actions -= action;
    }

    public void Dispatch()
    {
        if (_actions != null)
        {
            _actions();
        }
    }
}
