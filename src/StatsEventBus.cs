/*
 * Keeps one multicast delegate per event; the Add and Remove methods combine listeners into it.
 * HealthInitialized and DamageDealt call every listener in turn with the arguments unchanged and
 * do nothing when none is registered.
 */
using System;

/// <summary>
/// Holds the stats listeners and raises the events to them.
/// </summary>
internal sealed class StatsEventBus : IStatsEventBus
{
    Action<int, int> _healthInitialized;
    Action<int, int, int, TargetType> _damage;

    public void AddHealthInitializedListener(Action<int, int> listener)
    {
        _healthInitialized += listener;
    }

    public void RemoveHealthInitializedListener(Action<int, int> listener)
    {
        _healthInitialized -= listener;
    }

    public void AddDamageListener(Action<int, int, int, TargetType> listener)
    {
        _damage += listener;
    }

    public void RemoveDamageListener(Action<int, int, int, TargetType> listener)
    {
        _damage -= listener;
    }

    public void HealthInitialized(int playerId, int health)
    {
        if (_healthInitialized != null)
            _healthInitialized(playerId, health);
    }

    public void DamageDealt(int shooterId, int targetId, int health, TargetType targetType)
    {
        // Listeners run in the order they were added, and an exception thrown by one stops the
        // rest from running.
        if (_damage != null)
            _damage(shooterId, targetId, health, targetType);
    }
}
