/*
 * Gates weapon firing per machine by cooldown and power, and keeps each weapon's cooldown in step
 * with how many of its weapons still work. Add and Remove maintain three maps: weapon nodes by ID,
 * one WeaponCooldownTracker per machine id, and the first node seen for each item, which supplies
 * timing and cost. Health events change a tracker's working-weapon count, and every such change,
 * item switch or timing load reruns UpdateCooldowns. Tick runs down the current item's cooldown,
 * and a fire press adds the burst delay back and dispatches the ready signal only after the item,
 * count, cooldown and power checks pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Svelto.ES;
using Svelto.Context;
using Svelto.DataStructures;
using UnityEngine;
using Svelto.IoC;
using Simulation;
using Svelto.Ticker;
using Fabric;

internal sealed class WeaponFireTimingEngine : INodeEngine<INode>, IWaitForFrameworkDestruction, ITickable, EngineBase {
    private WeaponReadyObservable weaponReadyObservable;
    private WeaponNoFireObservable weaponNoFireObservable;
    /// <summary>
    /// Weapon nodes by node ID; the health callbacks receive only the weapon id and look the node
    /// up here.
    /// </summary>
    private readonly Dictionary<int, WeaponFireTimingNode> weaponNodes;
    /// <summary>
    /// One tracker per machine id, holding that machine's per-item counts, node lists, burst delays
    /// and remaining cooldowns.
    /// </summary>
    private readonly Dictionary<int, WeaponCooldownTracker> cooldownTrackers;
    /// <summary>
    /// First node added for each item; its fire timing and fire cost stand for every weapon of that
    /// item on every machine.
    /// </summary>
    private readonly Dictionary<IItemDescriptor, WeaponFireTimingNode> nodesByItem;
    private IPowerBarDataComponent powerBar;
    /// <summary>
    /// Cleared once the no-power sound plays and set again after a press with enough power, so the
    /// sound plays at most once per shortage.
    /// </summary>
    private bool canPlayNoPowerSound;
    /// <summary>
    /// Time.time values before which the no-fire signal and the no-power sound may not repeat; each
    /// is pushed 0.2 seconds ahead when used.
    /// </summary>
    private float nextNoFireTime, nextNoPowerSoundTime;

    public WeaponFireTimingEngine(WeaponReadyObservable readyObservable, WeaponNoFireObservable noFireObservable, FirePressedObserver firePressedObserver) {
        weaponNodes = new Dictionary<int, WeaponFireTimingNode>(200);
        cooldownTrackers = new Dictionary<int, WeaponCooldownTracker>(24);
        nodesByItem = new Dictionary<IItemDescriptor, WeaponFireTimingNode>(5);
        canPlayNoPowerSound = true;
        weaponReadyObservable = readyObservable;
        weaponNoFireObservable = noFireObservable;
        firePressedObserver.AddAction(OnFirePressed);
    }

    void EngineBase.OnDependenciesInjected() {
        // ItemEvents is set by injection after construction, so the listener is added here rather
        // than in the constructor.
        ItemEvents.AddWeaponSelectedListener(OnItemAssigned);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        ItemEvents.RemoveWeaponSelectedListener(OnItemAssigned);
    }

    void ITickable.Tick(float deltaTime) {
        // Only the current item's cooldown runs down; other items keep their remaining time. A
        // value can pass below zero by up to one frame, e.g. 0.01 minus 0.016 gives -0.006.
        foreach (KeyValuePair<int, WeaponCooldownTracker> pair in cooldownTrackers) {
            WeaponCooldownTracker tracker = pair.Value;
            IItemDescriptor item = tracker.GetCurrentItem();
            float remaining;
            if (item != null && tracker.remainingCooldowns.TryGetValue(item, out remaining) && remaining > 0f) {
                tracker.remainingCooldowns[item] = remaining - deltaTime;
            }
        }
    }

    [Svelto.IoC.Inject]
    internal ItemRegistry ItemEvents { get; set; }

    [Svelto.IoC.Inject]
    internal ModuleStatusPanel PowerController { get; set; }

    public Type[] AcceptedNodes() {
        // Both weapon nodes and the single power bar node are routed to Add and Remove.
        return new Type[] { typeof(WeaponFireTimingNode), typeof(PowerBarNode) };
    }

    public void Add(INode node) {
        if (node is WeaponFireTimingNode) {
            WeaponFireTimingNode weaponNode = node as WeaponFireTimingNode;
            int machineId = weaponNode.weaponOwner.machineId;
            // Dictionary.Add throws if a node with the same ID is already registered.
            weaponNodes.Add(weaponNode.ID, weaponNode);
            weaponNode.healthStatusComponent.weaponDestroyed.observers += OnWeaponDestroyed;
            weaponNode.healthStatusComponent.weaponEnabled.observers += OnWeaponEnabled;
            weaponNode.fireTiming.timingsLoaded.observers += OnTimingsLoaded;
            WeaponCooldownTracker tracker = null;
            // A machine's first weapon creates its tracker, enabled according to whether the
            // weapon is owned by the local player.
            if (!cooldownTrackers.TryGetValue(machineId, out tracker)) {
                WeaponCooldownTracker newTracker = new WeaponCooldownTracker(weaponNode.weaponOwner.weaponOwnedByMe);
                cooldownTrackers[machineId] = newTracker;
                tracker = newTracker;
            }
            IItemDescriptor item = weaponNode.itemDescriptorComponent.itemDescriptor;
            // Only the first node per item is kept, so later nodes of that item, even on other
            // machines, reuse its timing.
            if (!nodesByItem.ContainsKey(item)) {
                nodesByItem.Add(item, weaponNode);
            }
            // A known item gains one working weapon and one node; a new item is registered with
            // count 1 and, for AI owners, selected at once.
            if (tracker.weaponCounts.ContainsKey(item)) {
                tracker.weaponCounts[item] = tracker.weaponCounts[item] + 1;
                tracker.fireTimings[item].Add(weaponNode);
            } else {
                tracker.RegisterItem(item, 1);
                tracker.fireTimings[item].Add(weaponNode);
                if (weaponNode.weaponOwner.ownedByAi) {
                    tracker.SwitchItem(item);
                }
            }
            // Recomputes the burst delay so it reflects the new weapon count.
            UpdateCooldowns(tracker);
        } else if (node is PowerBarNode) {
            // Only one power bar is held; a later PowerBarNode replaces the earlier one.
            powerBar = (node as PowerBarNode).powerBarDataComponent;
        }
    }

    public void Remove(INode node) {
        if (node is WeaponFireTimingNode) {
            WeaponFireTimingNode weaponNode = node as WeaponFireTimingNode;
            weaponNode.healthStatusComponent.weaponDestroyed.observers -= OnWeaponDestroyed;
            weaponNode.healthStatusComponent.weaponEnabled.observers -= OnWeaponEnabled;
            weaponNode.fireTiming.timingsLoaded.observers -= OnTimingsLoaded;
            IItemDescriptor item = weaponNode.itemDescriptorComponent.itemDescriptor;
            int machineId = weaponNode.weaponOwner.machineId;
            weaponNodes.Remove(weaponNode.ID);
            WeaponCooldownTracker tracker = null;
            if (cooldownTrackers.TryGetValue(machineId, out tracker)) {
                tracker.weaponCounts[item] = tracker.weaponCounts[item] - 1;
                tracker.fireTimings[item].UnorderredRemove(weaponNode);
                // When the last node of an item leaves, the machine's tracker is dropped once it has
                // no node left, and the item's entry in nodesByItem once no machine uses the item.
                if (tracker.weaponCounts[item] == 0) {
                    if (tracker.fireTimings.Values.All(timings => timings.Count == 0)) {
                        tracker.weaponCounts.Remove(item);
                        cooldownTrackers.Remove(machineId);
                    }
                    if (!weaponNodes.Values.Any(other => other.itemDescriptorComponent.itemDescriptor.Equals(item))) {
                        nodesByItem.Remove(item);
                    }
                }
            }
        } else if (node is PowerBarNode) {
            powerBar = null;
        }
    }

    private void OnWeaponEnabled(IWeaponHealthStatusComponent healthStatus, int weaponId) {
        // Throws KeyNotFoundException if the weapon id or its machine's tracker is not registered;
        // both are set up in Add.
        WeaponFireTimingNode weaponNode = weaponNodes[weaponId];
        IItemDescriptor item = weaponNode.itemDescriptorComponent.itemDescriptor;
        int machineId = weaponNode.weaponOwner.machineId;
        WeaponCooldownTracker tracker = cooldownTrackers[machineId];
        // Re-enabling adds one working weapon back, starting the count at 1 if the item has no
        // entry.
        if (tracker.weaponCounts.ContainsKey(item)) {
            tracker.weaponCounts[item] = tracker.weaponCounts[item] + 1;
        } else {
            tracker.weaponCounts.Add(item, 1);
        }
        UpdateCooldowns(tracker);
    }

    private void OnWeaponDestroyed(IWeaponHealthStatusComponent healthStatus, int weaponId) {
        WeaponFireTimingNode weaponNode = weaponNodes[weaponId];
        IItemDescriptor item = weaponNode.itemDescriptorComponent.itemDescriptor;
        int machineId = weaponNode.weaponOwner.machineId;
        WeaponCooldownTracker tracker = cooldownTrackers[machineId];
        // weaponCounts: working weapons per item. At zero, OnFirePressed refuses to fire that item.
        tracker.weaponCounts[item] = tracker.weaponCounts[item] - 1;
        UpdateCooldowns(tracker);
    }

    private void OnTimingsLoaded(IFireTimingComponent fireTiming, IItemDescriptor item) {
        // Timing data lives on nodes shared across machines through nodesByItem, so every tracker
        // is refreshed, not just the loading weapon's.
        foreach (KeyValuePair<int, WeaponCooldownTracker> pair in cooldownTrackers) {
            WeaponCooldownTracker tracker = pair.Value;
            UpdateCooldowns(tracker);
        }
    }

    private void OnItemAssigned(int machineId, IItemDescriptor item) {
        WeaponCooldownTracker tracker;
        if (!cooldownTrackers.TryGetValue(machineId, out tracker)) {
            // A selection for a machine with no weapons yet creates a tracker with the item at
            // count 0, so firing stays blocked until weapons arrive.
            tracker = new WeaponCooldownTracker(true);
            tracker.RegisterItem(item, 0);
            cooldownTrackers.Add(machineId, tracker);
        }
        tracker.SwitchItem(item);
        UpdateCooldowns(tracker);
    }

    private void OnFirePressed(int machineId) {
        WeaponCooldownTracker tracker;
        IItemDescriptor item;
        float delay;
        WeaponFireTimingNode weaponNode;
        // The checks run in order and stop at the first failure, so power is tested, and no-power
        // feedback shown, only once the weapon has cooled down.
        if (cooldownTrackers.TryGetValue(machineId, out tracker)
            && tracker.GetCurrentItem() != null
            && nodesByItem.TryGetValue(tracker.GetCurrentItem(), out weaponNode)
            && tracker.weaponCounts[tracker.GetCurrentItem()] > 0
            && IsCooledDown(weaponNode, tracker, machineId) && HasEnoughPower(weaponNode, tracker)) {
            item = tracker.GetCurrentItem();
            delay = tracker.burstTimers[item];
            // The delay is added, not assigned, so any overshoot below zero shortens the next
            // wait; e.g. -0.02 plus 0.5 gives 0.48.
            tracker.remainingCooldowns[item] = tracker.remainingCooldowns[item] + delay;
            // Only enabled trackers start the PowerController cooldown for the item's category.
            if (tracker.GetEnabled()) {
                PowerController.StartCooldown(item.itemCategory, delay);
            }
            weaponReadyObservable.Dispatch(ref machineId);
        }
    }

    private bool HasEnoughPower(WeaponFireTimingNode weaponNode, WeaponCooldownTracker tracker) {
        float cost = weaponNode.weaponFireCostComponent.weaponFireCost;
        if (tracker.GetEnabled()) {
            // Fails when firing would take power below zero; e.g. power 30 and cost 40 leave -10.
            if (powerBar.powerValue - cost < 0f) {
                if (tracker.GetEnabled()) {
                    PowerController.FlashNoPower(tracker.GetCurrentItem().itemCategory);
                }
                powerBar.PlayNotEnoughPowerAnimation();
                // The sound needs a shortfall beyond 5% of the cost. With cost 40 the limit is -2,
                // so power 30 (-10) qualifies and power 39 (-1) does not.
                if (Time.time >= nextNoPowerSoundTime && powerBar.powerValue - cost < -(cost / 100f * 5f)) {
                    if (canPlayNoPowerSound) {
                        EventManager.Instance.PostEvent(StringLookup.Get(1840117946), EventAction.PlaySound);
                        canPlayNoPowerSound = false;
                    }
                    // The 0.2 second window moves on whenever the limit is passed, even if
                    // canPlayNoPowerSound kept the sound silent.
                    nextNoPowerSoundTime = Time.time + 0.2f;
                }
                return false;
            }
            // Reaching here means power sufficed, which rearms the no-power sound.
            canPlayNoPowerSound = true;
        }
        // Trackers that are not enabled skip the power check entirely.
        return true;
    }

    private bool IsCooledDown(WeaponFireTimingNode weaponNode, WeaponCooldownTracker tracker, int machineId) {
        // Cooled down at zero or below; for enabled trackers the no-fire window is also pushed 0.2
        // seconds ahead, so a shot is not followed at once by a no-fire signal.
        if (tracker.remainingCooldowns[tracker.GetCurrentItem()] <= 0f) {
            if (tracker.GetEnabled()) {
                nextNoFireTime = Time.time + 0.2f;
            }
            return true;
        }
        // While cooling, the no-fire signal goes out at most every 0.2 seconds, only for enabled
        // trackers, carrying the representative node's weapon id.
        if (tracker.GetEnabled() && Time.time >= nextNoFireTime) {
            int weaponId = weaponNode.ID;
            weaponNoFireObservable.Dispatch(ref weaponId);
            nextNoFireTime = Time.time + 0.2f;
            return false;
        }
        return false;
    }

    private void UpdateCooldowns(WeaponCooldownTracker tracker) {
        IFireTimingComponent fireTiming;
        float delay;
        int i;
        FasterList<WeaponFireTimingNode> nodes;
        int activeCount;
        WeaponFireTimingNode weaponNode;
        // Nothing changes when no item is selected or no node of the current item is registered.
        if (tracker.GetCurrentItem() != null && nodesByItem.TryGetValue(tracker.GetCurrentItem(), out weaponNode)) {
            fireTiming = weaponNode.fireTiming;
            delay = fireTiming.delayBetweenShots;
            // groupFirePeriod holds multipliers indexed by working weapons minus one, clamped to
            // its range. Example: delay 1.0, periods {1, 0.5, 0.33} and 5 working weapons give
            // min(5,3)=3, index 2, delay 0.33; 0 working weapons use index 0.
            if (fireTiming.groupFirePeriod != null && tracker.weaponCounts.ContainsKey(tracker.GetCurrentItem())) {
                activeCount = Mathf.Min(tracker.weaponCounts[tracker.GetCurrentItem()], fireTiming.groupFirePeriod.Length);
                delay *= fireTiming.groupFirePeriod[Mathf.Max(0, activeCount - 1)];
            }
            // The scaled delay is both the amount OnFirePressed adds per shot and the cooldown
            // written to every node of the item on this machine.
            tracker.burstTimers[tracker.GetCurrentItem()] = delay;
            nodes = tracker.fireTimings[tracker.GetCurrentItem()];
            for (i = 0; i < nodes.Count; i++) {
                nodes[i].weaponCooldownComponent.weaponCooldown = delay;
            }
        }
    }
}
