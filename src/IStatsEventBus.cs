using System;

/// <summary>
/// Match stats events: a player's health set at spawn (player id, health) and damage dealt
/// (shooter id, target id, target's health left, target type).
/// </summary>
internal interface IStatsEventBus
{
    void AddHealthInitializedListener(Action<int, int> listener);
    void RemoveHealthInitializedListener(Action<int, int> listener);
    void AddDamageListener(Action<int, int, int, TargetType> listener);
    void RemoveDamageListener(Action<int, int, int, TargetType> listener);
}
