using System.Collections.Generic;

/// <summary>
/// The weapon slot each player has selected and the next cooldown tick declared for each slot.
/// </summary>
sealed class ChargeStore
{
    readonly Dictionary<int, int> _currentSlots = new Dictionary<int, int>();
    readonly Dictionary<int, float> _nextCDTicks = new Dictionary<int, float>();

    public void SetCurrentWeaponSlotIndex(int playerId, int slot)
    {
        _currentSlots[playerId] = slot;
    }

    /// <summary>
    /// A player who has selected nothing is on the first slot.
    /// </summary>
    public int GetCurrentWeaponSlotIndex(int playerId)
    {
        int slot;
        _currentSlots.TryGetValue(playerId, out slot);
        return slot;
    }

    /// <summary>
    /// A slot with no tick declared yet reads 0.
    /// </summary>
    public float GetNextCDTickForSlot(int slot)
    {
        float tick;
        _nextCDTicks.TryGetValue(slot, out tick);
        return tick;
    }

    /// <summary>
    /// Declares the next cooldown tick of the player's current slot.
    /// </summary>
    public void DeclareNextCDTime(int playerId, float nextCDTick, bool local)
    {
        _nextCDTicks[GetCurrentWeaponSlotIndex(playerId)] = nextCDTick;
    }
}
