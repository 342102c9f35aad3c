using System;
using System.Collections.Generic;
using Fabric;
using Simulation;
using Svelto.Context;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Drives readiness, power cost and cooldown for the local player's teleport, shield and cloak
/// modules, and mirrors active state of modules on other players.
/// </summary>
internal sealed class ModuleCooldownEngine : INodeEngine<INode>, INodesEngine, IWaitForFrameworkInitialization,
                                             IWaitForFrameworkDestruction, ITickable {
    private IPowerBarDataComponent powerBarDataComponent;
    private bool hasWeaponInUse;
    private IServiceRequestFactory factory;
    private ITargetLookup targetResolver;
    private ItemCategoryEventBus itemCategoryEvents;
    private ModuleStatusPanel combatHUDMediator;
    private NetworkEventSender commandSender;
    private ItemCategoryDispatcher weaponFiringResultProvider;
    private CloakStateSource cloakStateInbox;
    private Dictionary<int, CloakModuleNode> weaponIdToWeaponResourceEngineNodeMap =
        new Dictionary<int, CloakModuleNode>(10);
    private Dictionary<ItemCategory, List<ModuleItem>> categoryToWeaponsMap =
        new Dictionary<ItemCategory, List<ModuleItem>>();
    private Dictionary<ItemCategory, List<ModuleItem>> categoryToActiveWeaponsMap =
        new Dictionary<ItemCategory, List<ModuleItem>>();
    private Dictionary<ItemCategory, float> cooldownsBetweenShotsPerItemCategory = new Dictionary<ItemCategory, float>(3);
    private Dictionary<ItemCategory, float> manaCostPerItemCategory = new Dictionary<ItemCategory, float>(3);
    private Dictionary<ItemCategory, float> lastWeaponShoot = new Dictionary<ItemCategory, float>(3);
    private Dictionary<ItemCategory, bool> isModuleCanBeDisabled = new Dictionary<ItemCategory, bool>(3);
    private ReadyEffectPayloadBuilder envelopFactory = new ReadyEffectPayloadBuilder();
    private HashSet<ModuleItem> deactivatedWeapons = new HashSet<ModuleItem>();
    private Dictionary<int, Dictionary<ItemCategory, List<ModuleItem>>> playerToCategoryToWeaponMap =
        new Dictionary<int, Dictionary<ItemCategory, List<ModuleItem>>>();

    /// <summary>
    /// Each tick marks every ready module active and broadcasts the ready effect; CanUseWeapon
    /// limits each category to one active module at a time.
    /// </summary>
    void ITickable.Tick(float deltaSec) {
        foreach (var item in categoryToWeaponsMap) {
            var category = item.Key;
            var weaponList = item.Value;
            if (!categoryToActiveWeaponsMap.ContainsKey(category)) {
                categoryToActiveWeaponsMap.Add(category, new List<ModuleItem>());
            }
            for (var i = 0; i < weaponList.Count; i++) {
                var weapon = weaponList[i];
                // Throws if the category was never seeded in OnFrameworkInitialized; only the
                // three module categories are.
                var lastShotTime = lastWeaponShoot[category];
                if (CanUseWeapon(category, weapon, lastShotTime)) {
                    weapon.ShowReadyEffect(true);
                    NetworkBroadcaster.SendTypedCommand(NetworkEvents.NetworkEvent.BroadcastActivateReadyEffect,
                                envelopFactory.Set(true, TargetResolver.GetLocalTargetId(), i, category));
                    categoryToActiveWeaponsMap[category].Add(weapon);
                }
            }
            CheckAvailableWeaponState(category);
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        ItemCategoryEvents.RemoveCategoryActivatedListener(OnWeaponActivated);
        WeaponEventSource.RemoveCategoryHandler(OnWeaponFiringResultChanged);
        CloakEventSource.RemoveAction(OnCloakVisible);
    }

    /// <summary>
    /// All three categories must be seeded here before any tick, since later code indexes these
    /// dictionaries directly.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized() {
        isModuleCanBeDisabled[ItemCategory.TeleportModule] = true;
        isModuleCanBeDisabled[ItemCategory.ShieldModule] = true;
        isModuleCanBeDisabled[ItemCategory.CloakModule] = true;

        // Zero cost and cooldown until server stats arrive, so modules may be ready and free
        // before then.
        cooldownsBetweenShotsPerItemCategory[ItemCategory.TeleportModule] = 0f;
        cooldownsBetweenShotsPerItemCategory[ItemCategory.ShieldModule] = 0f;
        cooldownsBetweenShotsPerItemCategory[ItemCategory.CloakModule] = 0f;

        manaCostPerItemCategory[ItemCategory.TeleportModule] = 0f;
        manaCostPerItemCategory[ItemCategory.ShieldModule] = 0f;
        manaCostPerItemCategory[ItemCategory.CloakModule] = 0f;

        // A last-shot time of 0 means never used, which CanUseWeapon treats as off cooldown.
        lastWeaponShoot[ItemCategory.TeleportModule] = 0f;
        lastWeaponShoot[ItemCategory.ShieldModule] = 0f;
        lastWeaponShoot[ItemCategory.CloakModule] = 0f;

        ItemCategoryEvents.AddCategoryActivatedListener(OnWeaponActivated);
        WeaponEventSource.AddCategoryHandler(OnWeaponFiringResultChanged);
        CloakEventSource.AddAction(OnCloakVisible);

        LoadWeaponStatsFromServer();
    }

    [Inject]
    internal IServiceRequestFactory ServiceRequestFactory {
        private get { return factory; }
        set { factory = value; }
    }

    [Inject]
    internal ITargetLookup TargetResolver {
        private get { return targetResolver; }
        set { targetResolver = value; }
    }

    [Inject]
    internal ItemCategoryEventBus ItemCategoryEvents {
        private get { return itemCategoryEvents; }
        set { itemCategoryEvents = value; }
    }

    [Inject]
    internal ModuleStatusPanel ModuleStatusView {
        private get { return combatHUDMediator; }
        set { combatHUDMediator = value; }
    }

    [Inject]
    internal NetworkEventSender NetworkBroadcaster {
        private get { return commandSender; }
        set { commandSender = value; }
    }

    [Inject]
    internal ItemCategoryDispatcher WeaponEventSource {
        private get { return weaponFiringResultProvider; }
        set { weaponFiringResultProvider = value; }
    }

    [Inject]
    internal CloakStateSource CloakEventSource {
        private get { return cloakStateInbox; }
        set { cloakStateInbox = value; }
    }

    public Type[] AcceptedNodes() {
        return new[] {typeof(CloakModuleNode),
                      typeof(BattleNode),
                      typeof(PowerBarNode),
                      typeof(HardwareHealthStatusNode)
                     };
    }

    /// <summary>
    /// Modules owned by this client join the cooldown lists; others are kept per owner only so
    /// SetWeaponActive can mirror remote state.
    /// </summary>
    public void Add(INode node) {
        if (node is CloakModuleNode) {
            var weaponResourceNode = node as CloakModuleNode;
            var weaponContract = weaponResourceNode.module;
            var weaponNetworkDataComponent = weaponResourceNode.owner;
            if (weaponNetworkDataComponent.weaponOwnedByMe) {
                var category = weaponContract.GetCategory();
                if (!categoryToWeaponsMap.ContainsKey(category)) {
                    categoryToWeaponsMap.Add(category, new List<ModuleItem>());
                }
                categoryToWeaponsMap[category].Add(weaponContract);
            } else {
                var remoteOwnerId = weaponNetworkDataComponent.ownerId;
                var category = weaponContract.GetCategory();
                Dictionary<ItemCategory, List<ModuleItem>> container;
                if (!playerToCategoryToWeaponMap.TryGetValue(remoteOwnerId, out container)) {
                    container = new Dictionary<ItemCategory, List<ModuleItem>>();
                    playerToCategoryToWeaponMap[remoteOwnerId] = container;
                }
                List<ModuleItem> list;
                if (!container.TryGetValue(category, out list)) {
                    list = new List<ModuleItem>();
                    container[category] = list;
                }
                list.Add(weaponContract);
            }
            // Add throws on a duplicate node ID.
            weaponIdToWeaponResourceEngineNodeMap.Add(weaponResourceNode.ID, weaponResourceNode);
        } else if (node is BattleNode) {
            var holder = node as BattleNode;
            holder.shield.AddDestroyedListener(OnItemDescriptorDestroyed);
        } else if (node is PowerBarNode) {
            powerBarDataComponent = (node as PowerBarNode).powerBarDataComponent;
        } else if (node is HardwareHealthStatusNode) {
            var healthNode = node as HardwareHealthStatusNode;
            if (healthNode.itemDescriptorComponent.itemDescriptor is ModuleDescriptor) {
                healthNode.healthStatusComponent.weaponDestroyed.observers +=
                    OnModuleWeaponDestroyed;
                healthNode.healthStatusComponent.weaponEnabled.observers +=
                    OnModuleWeaponEnabled;
            }
        }
    }

    public void Remove(INode node) {
        if (node is CloakModuleNode) {
            var weaponResourceNode = node as CloakModuleNode;
            var contract = weaponResourceNode.module;
            if (weaponResourceNode.owner.weaponOwnedByMe) {
                var category = contract.GetCategory();
                categoryToWeaponsMap[category].Remove(contract);
            } else {
                // A remote module leaves its owner's list, so a respawn adds it at the same index.
                playerToCategoryToWeaponMap[weaponResourceNode.owner.ownerId][contract.GetCategory()].Remove(contract);
            }
            weaponIdToWeaponResourceEngineNodeMap.Remove(weaponResourceNode.ID);
        } else if (node is BattleNode) {
            var holder = node as BattleNode;
            var matchEvents = holder.shield;
            if (matchEvents != null) {
                matchEvents.RemoveDestroyedListener(OnItemDescriptorDestroyed);
            }
        } else if (node is PowerBarNode) {
            powerBarDataComponent = null;
        } else if (node is HardwareHealthStatusNode) {
            var healthNode = node as HardwareHealthStatusNode;
            healthNode.healthStatusComponent.weaponDestroyed.observers -=
                OnModuleWeaponDestroyed;
            healthNode.healthStatusComponent.weaponEnabled.observers -=
                OnModuleWeaponEnabled;
        }
    }

    private void LoadWeaponStatsFromServer() {
        var request = ServiceRequestFactory.Create<WeaponStatsRequest>();
        request.SetAnswer(new ServiceAnswer<Dictionary<int, WeaponStatsData>>(
                              stats => OnWeaponStatsReceived(stats),
                              behaviour => {
                                  if (behaviour.exceptionThrown != null) {
                                      Debug.LogException(behaviour.exceptionThrown);
                                  } else {
                                      Debug.LogException(new Exception(StringLookup.Get(1839989953)));
                                  }
                                  ErrorWindow.ShowStandardErrorWindow(behaviour);
                              }));
        request.Execute();
    }

    /// <summary>
    /// Stats are read only for the medium size of each category; a missing key throws and leaves
    /// the defaults in place.
    /// </summary>
    private void OnWeaponStatsReceived(Dictionary<int, WeaponStatsData> weaponStats) {
        var teleportWeaponStats = weaponStats[ItemDescriptorKey.GenerateKey(ItemCategory.TeleportModule, ItemSize.Medium)];
        cooldownsBetweenShotsPerItemCategory[ItemCategory.TeleportModule] = teleportWeaponStats.cooldownBetweenShots;
        manaCostPerItemCategory[ItemCategory.TeleportModule] = teleportWeaponStats.manaCost;

        var shieldWeaponStats = weaponStats[ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium)];
        cooldownsBetweenShotsPerItemCategory[ItemCategory.ShieldModule] = shieldWeaponStats.cooldownBetweenShots;
        manaCostPerItemCategory[ItemCategory.ShieldModule] = shieldWeaponStats.manaCost;

        var cloakWeaponStats = weaponStats[ItemDescriptorKey.GenerateKey(ItemCategory.CloakModule,
                                   ItemSize.Medium)];
        cooldownsBetweenShotsPerItemCategory[ItemCategory.CloakModule] = cloakWeaponStats.cooldownBetweenShots;
        manaCostPerItemCategory[ItemCategory.CloakModule] = cloakWeaponStats.manaCost;
    }

    public void SetWeaponActive(bool isActive, int remoteOwnerId, int weaponID,
                                ItemCategory category) {
        if (playerToCategoryToWeaponMap.ContainsKey(remoteOwnerId)) {
            // weaponID is used as a list index within the owner's category list, not as a lookup
            // id; an unknown category throws.
            playerToCategoryToWeaponMap[remoteOwnerId][category][weaponID]
            .ShowReadyEffect(isActive);
        }
    }

    private void OnCloakVisible(CloakStateInfo cloakInfo) {
        // A visible cloak ends the active cloak: its toggled state is flipped and it goes into
        // cooldown.
        if (cloakInfo.visible && categoryToActiveWeaponsMap.ContainsKey(ItemCategory.CloakModule) &&
                categoryToActiveWeaponsMap[ItemCategory.CloakModule].Count > 0) {
            var cloakWeapon = categoryToActiveWeaponsMap[ItemCategory.CloakModule][0];
            cloakWeapon.SetEquipped(!cloakWeapon.IsEquipped());
            OnWeaponDeactivated(ItemCategory.CloakModule, cloakWeapon);
        }
    }

    /// <summary>
    /// Firing refunds this category's power cost and resets the last-shot time to 0, i.e. no
    /// cooldown.
    /// </summary>
    private void OnWeaponFiringResultChanged(ItemCategory category, int weaponIndex) {
        lastWeaponShoot[category] = 0f;
        powerBarDataComponent.powerValue += manaCostPerItemCategory[category];
        ModuleStatusView.ClearCooldown(category);
        hasWeaponInUse = true;
    }

    private void OnWeaponActivated(ItemCategory category) {
        var isModuleCategory = category == ItemCategory.ShieldModule ||
                               category == ItemCategory.CloakModule;
        // Pressing with no active module only plays a sound.
        if (categoryToActiveWeaponsMap[category].Count > 0) {
            hasWeaponInUse = false;
            var weapon = categoryToActiveWeaponsMap[category][0];
            if (!weapon.IsLocked()) {
                // Allowed when power covers the cost, or when a shield or cloak is already on, so
                // it can be switched off without power.
                if (powerBarDataComponent.powerValue -
                        manaCostPerItemCategory[category] >= 0.0f ||
                        (isModuleCategory && weapon.IsEquipped())) {
                    // Power is charged and the ready effect cleared only when switching on, not
                    // when switching off.
                    if (!weapon.IsEquipped()) {
                        powerBarDataComponent.powerValue -=
                            manaCostPerItemCategory[category];
                        weapon.ShowReadyEffect(false);
                        var weaponIndex = categoryToWeaponsMap[category].IndexOf(weapon);
                        NetworkBroadcaster.SendTypedCommand(
                            NetworkEvents.NetworkEvent.BroadcastActivateReadyEffect,
                            envelopFactory.Set(false, TargetResolver.GetLocalTargetId(), weaponIndex, category));
                    }

                    weapon.SetSlotIndex(categoryToWeaponsMap[category].IndexOf(weapon));

                    if (isModuleCategory) {
                        weapon.SetEquipped(!weapon.IsEquipped());
                    }

                    // The module is retired to cooldown once it is off, unless it fired after
                    // hasWeaponInUse was cleared above.
                    if (!weapon.IsEquipped() && !hasWeaponInUse) {
                        OnWeaponDeactivated(category, weapon);
                    }
                } else if (powerBarDataComponent.powerValue -
                           manaCostPerItemCategory[category] < 0.0f) {
                    ModuleStatusView.FlashNoPower(category);
                    powerBarDataComponent.PlayNotEnoughPowerAnimation();
                    EventManager.Instance.PostEvent(StringLookup.Get(1840117946), EventAction.PlaySound);
                }
            }
        } else {
            EventManager.Instance.PostEvent(StringLookup.Get(1840117963), EventAction.PlaySound);
        }
    }

    /// <summary>
    /// Cooldown starts only once the last active module in the category is gone.
    /// </summary>
    private void OnWeaponDeactivated(ItemCategory category, ModuleItem weapon) {
        categoryToActiveWeaponsMap[category].Remove(weapon);
        if (categoryToActiveWeaponsMap[category].Count == 0) {
            // Stored as real time since startup, compared against the cooldown in CanUseWeapon.
            lastWeaponShoot[category] = Time.realtimeSinceStartup;
            ModuleStatusView.SetUsable(category, false);
            ModuleStatusView.StartCooldown(category, cooldownsBetweenShotsPerItemCategory[category]);
            // Cleared so CheckAvailableWeaponState can re-enable the HUD when the module is next
            // ready.
            isModuleCanBeDisabled[category] = false;
        }
    }

    private void OnModuleWeaponEnabled(IWeaponHealthStatusComponent component,
                                       int weaponId) {
        CloakModuleNode weaponNode;
        if (weaponIdToWeaponResourceEngineNodeMap.TryGetValue(weaponId, out weaponNode)) {
            var weaponContract = weaponNode.module;
            deactivatedWeapons.Remove(weaponContract);
        }
    }

    private void OnModuleWeaponDestroyed(IWeaponHealthStatusComponent component,
                                         int weaponId) {
        CloakModuleNode weaponNode;
        if (weaponIdToWeaponResourceEngineNodeMap.TryGetValue(weaponId, out weaponNode)) {
            var weaponContract = weaponNode.module;
            var category = weaponContract.GetCategory();
            if (categoryToActiveWeaponsMap.ContainsKey(category)) {
                categoryToActiveWeaponsMap[category].Remove(weaponContract);
            }
            deactivatedWeapons.Add(weaponContract);
        }
    }

    /// <summary>
    /// isModuleCanBeDisabled holds the HUD's enabled state so SetUsable is called only on a change, not
    /// every tick.
    /// </summary>
    private void CheckAvailableWeaponState(ItemCategory itemCategory) {
        if (powerBarDataComponent != null) {
            var manaCost = manaCostPerItemCategory[itemCategory];
            if (powerBarDataComponent.powerValue - manaCost >= 0.0f &&
                    categoryToActiveWeaponsMap[itemCategory].Count > 0 && !isModuleCanBeDisabled[itemCategory]) {
                ModuleStatusView.SetUsable(itemCategory, true);
                isModuleCanBeDisabled[itemCategory] = true;
            } else if (isModuleCanBeDisabled[itemCategory] &&
                       powerBarDataComponent.powerValue - manaCost < 0.0f) {
                ModuleStatusView.SetUsable(itemCategory, false);
                isModuleCanBeDisabled[itemCategory] = false;
            }
        }
    }

    /// <summary>
    /// Ready when off cooldown, no module of the category is active, and this module is not
    /// destroyed.
    /// </summary>
    private bool CanUseWeapon(ItemCategory category, ModuleItem weapon, float lastShotTime) {
        return (lastShotTime == 0f ||
                Time.realtimeSinceStartup - lastShotTime >= cooldownsBetweenShotsPerItemCategory[category]) &&
               !categoryToActiveWeaponsMap[category].Contains(weapon) &&
               categoryToActiveWeaponsMap[category].Count < 1 &&
               !deactivatedWeapons.Contains(weapon);
    }

    /// <summary>
    /// weaponIndex indexes the local shield list; the event applies only when the target resolves
    /// as a player.
    /// </summary>
    private void OnItemDescriptorDestroyed(int targetId, int weaponIndex, int value) {
        if (TargetResolver.IsLocalTarget(TargetType.Player, targetId)) {
            var shieldWeapon = categoryToWeaponsMap[ItemCategory.ShieldModule][weaponIndex];
            OnWeaponDeactivated(ItemCategory.ShieldModule, shieldWeapon);
        }
    }
}
