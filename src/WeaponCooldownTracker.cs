using System.Collections.Generic;

using UnityEngine;

using Svelto.DataStructures;

/// <summary>
/// Per-item cooldown state, keyed by item descriptor; each item must be registered before it is
/// switched to or looked up.
/// </summary>
sealed class WeaponCooldownTracker
{
    private IItemDescriptor _currentItem;
    private bool _enabled;

    public Dictionary<IItemDescriptor, float> shotCooldowns = new Dictionary<IItemDescriptor, float>(48);

    public Dictionary<IItemDescriptor, float> burstTimers = new Dictionary<IItemDescriptor, float>(48);
    public Dictionary<IItemDescriptor, float> remainingCooldowns = new Dictionary<IItemDescriptor, float>(48);

    public Dictionary<IItemDescriptor, float> unequipTimes = new Dictionary<IItemDescriptor, float>(48);

    public Dictionary<IItemDescriptor, int> weaponCounts = new Dictionary<IItemDescriptor, int>(48);

    public Dictionary<IItemDescriptor, FasterList<Simulation.WeaponFireTimingNode>> fireTimings = new Dictionary<IItemDescriptor, FasterList<Simulation.WeaponFireTimingNode>>();

    public WeaponCooldownTracker(bool enabled)
    {
        SetEnabled(enabled);
    }

    public IItemDescriptor GetCurrentItem()
    {
        return this._currentItem;
    }

    public void RegisterItem(IItemDescriptor item, int count)
    {
        // Dictionary.Add throws when the same item is registered twice.
        this.weaponCounts.Add(item, count);

        this.fireTimings.Add(item, new FasterList<Simulation.WeaponFireTimingNode>());
        this.remainingCooldowns[item] = 0f;
        this.shotCooldowns[item] = 0f;
        this.burstTimers[item] = 0f;
        this.unequipTimes[item] = 0f;
    }

    public void SwitchItem(IItemDescriptor item)
    {
        if (this._currentItem != null)
        {
            // The unequip moment is recorded in real time, so time spent with another item still
            // counts toward this item's cooldown.
            this.unequipTimes[this._currentItem] = UnityEngine.Time.realtimeSinceStartup;
        }

        this._currentItem = item;

        float unequipTime, remainingCooldown;

        // An unequip time of zero means the item has never been unequipped, so its cooldown is
        // left untouched.
        if (unequipTimes.TryGetValue(item, out unequipTime) && unequipTime > 0f &&
            remainingCooldowns.TryGetValue(item, out remainingCooldown))
        {
            float timePeriod = UnityEngine.Time.realtimeSinceStartup - unequipTime;
            // For example, 3s remaining on unequip and 1.2s away leaves 1.8s; being away 4s clamps
            // the result to 0.
            float remaining = remainingCooldown - timePeriod;
            remainingCooldowns[item] = (remaining <= 0f) ? 0f : remaining;
        }
    }

    public bool GetEnabled()
    {
        return _enabled;
    }

    private void SetEnabled(bool value)
    {
        _enabled = value;
    }
}
