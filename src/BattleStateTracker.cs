using System;

/// <summary>
/// The battle as it loads and plays: each player whose data has loaded, and each change of a
/// player's health (the player, its attacker, the change, negative for damage, and the target type).
/// </summary>
sealed class BattleStateTracker
{
    public event Action<int> OnDataLoaded;
    public event Action<int, int, int, TargetType> OnPlayerHealthChanged;

    public void DataLoaded(int playerId)
    {
        if (OnDataLoaded != null)
        {
            OnDataLoaded(playerId);
        }
    }

    public void PlayerHealthChanged(int playerId, int attackerId, int change, TargetType type)
    {
        if (OnPlayerHealthChanged != null)
        {
            OnPlayerHealthChanged(playerId, attackerId, change, type);
        }
    }
}
