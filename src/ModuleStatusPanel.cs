using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The HUD state of each item category's slot: whether it can be used, when its cooldown ends,
/// and when it last flashed for lack of power.
/// </summary>
sealed class ModuleStatusPanel
{
    readonly Dictionary<ItemCategory, bool> _usable = new Dictionary<ItemCategory, bool>();
    readonly Dictionary<ItemCategory, float> _cooldownEnd = new Dictionary<ItemCategory, float>();
    readonly Dictionary<ItemCategory, float> _noPowerTime = new Dictionary<ItemCategory, float>();

    /// <summary>
    /// Shows the slot as usable or not.
    /// </summary>
    public void SetUsable(ItemCategory category, bool usable)
    {
        _usable[category] = usable;
    }

    /// <summary>
    /// Starts the slot's cooldown timer.
    /// </summary>
    public void StartCooldown(ItemCategory category, float cooldown)
    {
        _cooldownEnd[category] = Time.time + cooldown;
    }

    /// <summary>
    /// Clears the slot's cooldown timer.
    /// </summary>
    public void ClearCooldown(ItemCategory category)
    {
        _cooldownEnd.Remove(category);
    }

    /// <summary>
    /// Flashes the slot for lack of power.
    /// </summary>
    public void FlashNoPower(ItemCategory category)
    {
        _noPowerTime[category] = Time.time;
    }
}
