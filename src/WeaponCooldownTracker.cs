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

    public WeaponCooldownTracker(bool determinism)
    {
        SetEnabled(determinism);
    }

    public IItemDescriptor GetCurrentItem()
    {
        return this._currentItem;
    }

    public void RegisterItem(IItemDescriptor val, int val2)
    {
        // Dictionary.Add throws when the same item is registered twice.
        this.weaponCounts.Add(val, val2);

        this.fireTimings.Add(val, new FasterList<Simulation.WeaponFireTimingNode>());
        this.remainingCooldowns[val] = 0f;
        this.shotCooldowns[val] = 0f;
        this.burstTimers[val] = 0f;
        this.unequipTimes[val] = 0f;
    }

    public void SwitchItem(IItemDescriptor val)
    {
        if (this._currentItem != null)
        {
            // The unequip moment is recorded in real time, so time spent with another item still
            // counts toward this item's cooldown.
            this.unequipTimes[this._currentItem] = UnityEngine.Time.realtimeSinceStartup;
        }

        this._currentItem = val;

        float firstTime, firstFloatCounter;

        // An unequip time of zero means the item has never been unequipped, so its cooldown is
        // left untouched.
        if (unequipTimes.TryGetValue(val, out firstTime) && firstTime > 0f &&
            remainingCooldowns.TryGetValue(val, out firstFloatCounter))
        {
            float timePeriod = UnityEngine.Time.realtimeSinceStartup - firstTime;
            // For example, 3s remaining on unequip and 1.2s away leaves 1.8s; being away 4s clamps
            // the result to 0.
            float num2 = firstFloatCounter - timePeriod;
            remainingCooldowns[val] = (num2 <= 0f) ? 0f : num2;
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
