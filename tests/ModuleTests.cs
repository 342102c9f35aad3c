using System;
using System.Collections.Generic;
using System.Reflection;
using NetworkEvents;
using Simulation;
using Svelto.Command;
using Svelto.Context;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class ModuleTests : SceneTest
{
    const int Me = 3;
    const int MyMachine = 30;
    static readonly string CloakFloat = StringLookup.mqu(1839989802);

    readonly ContextNotifier _notifier = new ContextNotifier();
    readonly ContextContainer _container;
    readonly UnityTicker _ticker;
    readonly UnityEnginesRoot _nodeRoot;
    readonly Dictionary<int, WeaponStatsData> _stats = new Dictionary<int, WeaponStatsData>();

    public ModuleTests()
    {
        // Bound as MainSimulation.BindTypes binds them; the node root is ticked before the engines.
        _container = new ContextContainer(_notifier);
        _ticker = new UnityTicker();
        var nodeEngines = new Svelto.ES.EnginesRoot();
        _ticker.Add(nodeEngines);
        _nodeRoot = new UnityEnginesRoot(nodeEngines);
        _container.Bind<UnityEnginesRoot>().AsSingle(_nodeRoot);
        _container.Bind<IGameObjectFactory>().AsSingle(new GameObjectFactory(new Hierarchy { container = _container }));
        StatsRequest.stats = _stats;
        _container.Bind<IServiceRequestFactory>().AsSingle(new StatsRequests());
        _container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
        _container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        _container.Bind<NetworkEventSender>().AsSingle<PhotonNetworkEventSender>();
        _container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        _container.Bind<ICursorMode>().AsSingle<SimulationCursorMode>();
        _container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
        _container.BindSelf<PlayerIdRegistry>();
        _container.BindSelf<RigidbodyRegistry>();
        _container.BindSelf<GameEventRegistry>();
        _container.BindSelf<SceneEvents>();
        _container.BindSelf<ModuleStatusPanel>();
        _container.BindSelf<ItemCategoryEventBus>();
        _container.BindSelf<ItemCategoryDispatcher>();
        _container.BindSelf<MaterialTimerService>();
        _container.BindSelf<ObjectPool>();
        _container.BindSelf<ShieldEntityFactory>();
        _container.BindSelf<ChargeStore>();
        _container.BindSelf<RadarJammingEngine>();
        _container.BindSelf<ajb>();
        _container.BindSelf<bgs>();
        _container.BindSelf<ModuleCooldownEngine>();
        _container.BindSelf<WeaponShieldEngine>();
        _container.BindSelf<CloakStateBroadcaster>();
        _container.Bind<CloakStateSource>().AsSingle(new CloakStateSource(_container.Build<CloakStateBroadcaster>()));
        _container.BindSelf<ModuleActionBroadcaster>();
        _container.Bind<ModuleActionEvent>().AsSingle(new ModuleActionEvent(_container.Build<ModuleActionBroadcaster>()));
        _container.BindSelf<PlayerRespawnBroadcaster>();
        _container.Bind<PlayerRespawnEvent>().AsSingle(new PlayerRespawnEvent(_container.Build<PlayerRespawnBroadcaster>()));
        _container.BindSelf<WeaponFiredObservable>();
        _container.Bind<WeaponFiredObserver>().AsSingle(new WeaponFiredObserver(_container.Build<WeaponFiredObservable>()));

        ((PlayerIdentityProvider)_container.Build<IPlayerIdentity>()).SetLocalPlayer(Me, 1);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, Me, 1);
        _container.Build<PlayerIdRegistry>().RegisterMachine(TargetType.Player, Me, MyMachine);
        // The stats in the server table's order: cooldown, power cost, shield lifetime, fade-out, fade-in.
        Stats(ItemCategory.TeleportModule, new WeaponStatsData(0, 2f, 30f, 0f, 0f, 0f));
        Stats(ItemCategory.ShieldModule, new WeaponStatsData(0, 1f, 10f, 2f, 0f, 0f));
        Stats(ItemCategory.CloakModule, new WeaponStatsData(0, 1f, 5f, 0f, 0.5f, 0.2f));
    }

    void Stats(ItemCategory category, WeaponStatsData stats)
    {
        _stats[ItemDescriptorKey.GenerateKey(category, ItemSize.Medium)] = stats;
    }

    ModuleCooldownEngine AddModuleCooldownEngine()
    {
        // As MainSimulation.SetUpEntitySystem joins it.
        ModuleCooldownEngine moduleCooldownEngine = _container.Build<ModuleCooldownEngine>();
        _nodeRoot.AddEngine(moduleCooldownEngine);
        _ticker.Add(moduleCooldownEngine);
        _notifier.AddFrameworkDestructionListener(moduleCooldownEngine);
        return moduleCooldownEngine;
    }

    ModuleSlot AddModule(int id, ItemCategory category, int ownerId)
    {
        var gameObject = new GameObject("module" + id);
        ModuleSlot slot = gameObject.AddComponent<ModuleSlot>();
        slot.category = category;
        slot.ownerId = ownerId;
        slot.weaponOwnedByMe = ownerId == Me;
        gameObject.AddComponent<ModuleHolder>();
        _nodeRoot.BuildEntity(id, gameObject);
        return slot;
    }

    PowerBar AddPowerBar(float power)
    {
        var gameObject = new GameObject("power");
        PowerBar powerBar = gameObject.AddComponent<PowerBar>();
        powerBar.powerValue = power;
        gameObject.AddComponent<PowerBarHolder>();
        _nodeRoot.BuildEntity(99, gameObject);
        return powerBar;
    }

    void Use(ItemCategory category)
    {
        _container.Build<ItemCategoryEventBus>().RaiseCategoryActivated(category);
    }

    readonly ServerEvents _sent = new ServerEvents();

    List<string> PostedSounds()
    {
        return Fabric.EventManager.Instance.postedEvents.ConvertAll(posted => posted.name);
    }

    T Hud<T>(string field, ItemCategory category)
    {
        var values = (Dictionary<ItemCategory, T>)typeof(ModuleStatusPanel)
            .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_container.Build<ModuleStatusPanel>());
        T value;
        values.TryGetValue(category, out value);
        return value;
    }

    CloakEngine AddCloakEngine()
    {
        // As MainSimulation.SetUpEntitySystem joins it.
        CloakEngine cloakEngine = _container.Inject(new CloakEngine());
        _nodeRoot.AddEngine(cloakEngine);
        return cloakEngine;
    }

    Renderer AddMachine(int playerId, int machineId, Material own)
    {
        _container.Build<PlayerIdRegistry>().RegisterMachine(TargetType.Player, playerId, machineId);
        var machine = new GameObject("machine" + machineId);
        _container.Build<RigidbodyRegistry>().RegisterRigidbody(TargetType.Player, machineId, machine.AddComponent<Rigidbody>());
        var cube = new GameObject("cube");
        cube.transform.parent = machine.transform;
        Renderer renderer = cube.AddComponent<MeshRenderer>();
        renderer.sharedMaterial = own;
        return renderer;
    }

    static Material CloakMaterial()
    {
        var cloak = new Material(Shader.Find("cloak"));
        cloak.SetFloat(CloakFloat, 0.7f);
        return cloak;
    }

    static void GiveHud(ModuleSlot slot)
    {
        slot.icon = new GameObject("icon");
        slot.badge = new GameObject("badge");
        slot.badge.SetActive(false);
    }

    List<NetworkEvent> CloakBroadcasts()
    {
        return _sent.events.FindAll(sent => sent == NetworkEvent.BroadcastInvisible || sent == NetworkEvent.BroadcastVisible);
    }

    [Fact]
    public void TheLocalCloakFadesTheMachineAndDrainsPowerUntilUsedAgainAWeaponFiresOrThePowerRunsOut()
    {
        AddModuleCooldownEngine();
        AddCloakEngine();
        Material own = new Material(Shader.Find("cubes"));
        Renderer renderer = AddMachine(Me, MyMachine, own);
        ModuleSlot cloak = AddModule(31, ItemCategory.CloakModule, Me);
        cloak.normalMaterial = CloakMaterial();
        GiveHud(cloak);
        AddPowerBar(100f);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        Use(ItemCategory.CloakModule);
        Assert.Equal(new[] { NetworkEvent.BroadcastInvisible }, CloakBroadcasts());
        Assert.Equal(new byte[] { Me }, _sent.data[_sent.events.IndexOf(NetworkEvent.BroadcastInvisible)]);
        Assert.Equal(new[] { true }, cloak.draining);
        Assert.Equal(5f, cloak.drainRate);
        Assert.True(cloak.badge.activeSelf);
        Assert.False(cloak.icon.activeSelf);

        // The fade waits for the medium cloak's 0.5 s.
        PlayerLoop.Frames(20, Frame);
        Assert.Equal(0f, renderer.material.GetFloat(CloakFloat));
        PlayerLoop.Frames(10, Frame);
        Assert.Equal("cloak", renderer.material.shader.name);
        Assert.Equal(0.7f, renderer.material.GetFloat(CloakFloat));

        Use(ItemCategory.CloakModule);
        Assert.Equal(new[] { true, false }, cloak.draining);
        PlayerLoop.Frames(15, Frame);
        Assert.Equal("cubes", renderer.material.shader.name);
        Assert.True(cloak.icon.activeSelf);

        // Once cooled down it cloaks again; a shot, then running out of power, ends it.
        PlayerLoop.Frames(50, Frame);
        Use(ItemCategory.CloakModule);
        float cost = 10f;
        _container.Build<WeaponFiredObservable>().Dispatch(ref cost);
        PlayerLoop.Frames(55, Frame);
        Use(ItemCategory.CloakModule);
        int id = 31;
        cloak.manaDrained.Dispatch(ref id);
        Assert.Equal(new[] { true, false, true, false, true, false }, cloak.draining);
        Assert.Equal(new[]
        {
            NetworkEvent.BroadcastInvisible, NetworkEvent.BroadcastVisible, NetworkEvent.BroadcastInvisible,
            NetworkEvent.BroadcastVisible, NetworkEvent.BroadcastInvisible, NetworkEvent.BroadcastVisible
        }, CloakBroadcasts());
        PlayerLoop.Frames(30, Frame);
        Assert.Equal("cubes", renderer.material.shader.name);
    }

    [Fact]
    public void ARemoteCloakFadesThatMachineAndLocalWeaponsLeaveItAloneUntilItRespawns()
    {
        AddCloakEngine();
        const int Ally = 5;
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, Ally, 1);
        Material own = new Material(Shader.Find("cubes"));
        Renderer renderer = AddMachine(Ally, 50, own);
        ModuleSlot cloak = AddModule(51, ItemCategory.CloakModule, Ally);
        cloak.highlightMaterial = CloakMaterial();
        GiveHud(cloak);
        LocalWeapon mine = AddWeapon(61, true);
        LocalWeapon theirs = AddWeapon(62, false);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        int player = Ally;
        _container.Build<ModuleActionBroadcaster>().Dispatch(ref player);
        Assert.Equal(new[] { 50 }, mine.playersCantBeHealed);
        Assert.Equal(new[] { 50 }, mine.machinesExcludedFromExplosion);
        Assert.Equal(new[] { 50 }, mine.playersExcludedFromLockOn);
        Assert.Empty(theirs.playersCantBeHealed);
        Assert.True(cloak.badge.activeSelf);
        PlayerLoop.Frames(30, Frame);
        Assert.Equal(0.7f, renderer.material.GetFloat(CloakFloat));

        _container.Build<PlayerRespawnBroadcaster>().Dispatch(ref player);
        Assert.Empty(mine.playersCantBeHealed);
        Assert.Empty(mine.machinesExcludedFromExplosion);
        Assert.Empty(mine.playersExcludedFromLockOn);
        Assert.True(cloak.icon.activeSelf);
        PlayerLoop.Frames(15, Frame);
        Assert.Equal("cubes", renderer.material.shader.name);
    }

    [Fact]
    public void AModuleUseChargesItsPowerStartsItsCooldownAndWithTooLittlePowerOnlyFlashes()
    {
        AddModuleCooldownEngine();
        ModuleSlot teleport = AddModule(11, ItemCategory.TeleportModule, Me);
        PowerBar powerBar = AddPowerBar(50f);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        Assert.True(teleport.readyEffect);
        Assert.Equal(NetworkEvent.BroadcastActivateReadyEffect, Assert.Single(_sent.events));
        Assert.Equal(new ReadyEffectPayloadBuilder().mqe(true, Me, 0, ItemCategory.TeleportModule).Serialize(), _sent.data[0]);

        // The cost and cooldown are the medium teleport's stats.
        Use(ItemCategory.TeleportModule);
        Assert.Equal(20f, powerBar.powerValue);
        Assert.False(teleport.readyEffect);
        Assert.Equal(new ReadyEffectPayloadBuilder().mqe(false, Me, 0, ItemCategory.TeleportModule).Serialize(), _sent.data[1]);
        Assert.Equal(new[] { 0 }, teleport.uses);
        Assert.False(Hud<bool>("_usable", ItemCategory.TeleportModule));
        Assert.Equal(Time.time + 2f, Hud<float>("_cooldownEnd", ItemCategory.TeleportModule));

        // Cooling down, a press finds no module ready.
        PlayerLoop.Frames(50, Frame);
        Assert.False(teleport.readyEffect);
        Use(ItemCategory.TeleportModule);
        Assert.Equal(new[] { StringLookup.mqu(1840117963) }, PostedSounds());

        // Ready again, but 20 power does not cover 30.
        PlayerLoop.Frames(55, Frame);
        Assert.True(teleport.readyEffect);
        Use(ItemCategory.TeleportModule);
        Assert.Equal(20f, powerBar.powerValue);
        Assert.Equal(1, powerBar.flashes);
        Assert.Equal(Time.time, Hud<float>("_noPowerTime", ItemCategory.TeleportModule));
        Assert.Equal(StringLookup.mqu(1840117946), PostedSounds()[1]);
        Assert.False(Hud<bool>("_usable", ItemCategory.TeleportModule));

        powerBar.powerValue = 100f;
        PlayerLoop.Frame(Frame);
        Assert.True(Hud<bool>("_usable", ItemCategory.TeleportModule));
    }

    [Fact]
    public void TheShieldModuleOpensThePooledShieldsOfItsSlotWhichShrinkAndHideOverTheirLifetime()
    {
        AddModuleCooldownEngine();
        // As MainSimulation.SetUpEntitySystem joins it.
        WeaponShieldEngine weaponShieldEngine = _container.Build<WeaponShieldEngine>();
        _nodeRoot.AddEngine(weaponShieldEngine);
        _ticker.Add(weaponShieldEngine);

        var prefab = new GameObject("shield");
        prefab.SetActive(false);
        ShieldEntity shield = prefab.AddComponent<ShieldEntity>();
        shield.playerId = Me;
        shield.target = new Vector3(0f, 0f, 6f);
        shield.animationDurationLimit = 0.5f;
        prefab.AddComponent<MeshRenderer>();
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<ShieldHolder>();
        Resources.Register("shield", prefab);
        ShieldEntityFactory shields = _container.Build<ShieldEntityFactory>();
        shields.Preallocate("shield", 2);
        ShieldEntity arriving = shields.Acquire("shield");
        ShieldEntity launched = shields.Acquire("shield");
        Assert.Equal(2, new List<GameObject>(PlayerLoop.objects).FindAll(built => built.name == "shield(Clone)").Count);
        Assert.NotSame(arriving, launched);
        Assert.False(arriving.gameObject.activeSelf);
        launched.target = new Vector3(0f, 0f, 60f);
        arriving.gameObject.SetActive(true);
        launched.gameObject.SetActive(true);

        AddModule(21, ItemCategory.ShieldModule, Me);
        AddPowerBar(100f);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frames(10, Frame);

        // Flying at 60 a second, the first has reached its target and opened there.
        Assert.InRange(arriving.transform.position.z, 5.99f, 6f);
        Assert.False(arriving.available());
        Assert.False(arriving.GetComponent<BoxCollider>().enabled);
        Assert.True(launched.available());

        // The first press arms the module and charges its power; the second opens its slot's shields.
        Use(ItemCategory.ShieldModule);
        Assert.True(launched.available());
        Use(ItemCategory.ShieldModule);
        float opened = Time.realtimeSinceStartup;
        Assert.False(launched.available());
        Assert.InRange(launched.transform.position.z, 10f, 13f);
        byte[] open = _sent.data[_sent.events.IndexOf(NetworkEvent.BroadcastOpenShield)];
        Assert.Equal(new[] { Me, 0 }, new[] { BitConverter.ToInt32(open, 0), BitConverter.ToInt32(open, 4) });
        Assert.Single(_sent.events.FindAll(sent => sent == NetworkEvent.BroadcastOpenShield));

        // Past the half-second animation limit it shrinks over the rest of its 2 s lifetime.
        PlayerLoop.Frames(60, Frame);
        Assert.InRange(launched.transform.localScale.x, 0.4f, 0.6f);
        Assert.True(launched.GetComponent<MeshRenderer>().enabled);

        PlayerLoop.Frames(45, Frame);
        Assert.False(launched.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(Vector3.one, launched.transform.localScale);
        // Hidden, the shield restarts its module's cooldown from now.
        Assert.InRange(Hud<float>("_cooldownEnd", ItemCategory.ShieldModule) - 1f, opened + 2f, Time.time);
    }

    [Fact]
    public void AJammerIndicatorBlinksWithAnOnOffSplitSetByJammerPowerAgainstEnemyRadar()
    {
        // As MainSimulation.SetupTickables ticks it.
        _ticker.Add(_container.Build<RadarJammingEngine>());
        RadarJammingEngine engine = _container.Build<RadarJammingEngine>();
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 5, 2);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 4, 1);
        _container.Build<PlayerIdRegistry>().RegisterMachine(TargetType.Player, 5, 50);
        var jammer = new GameObject("jammer").AddComponent<CubeRadarJammer>();
        jammer.power = 54f;
        var radar = new GameObject("radar").AddComponent<CubeEnemyRadar>();
        radar.power = 54f;
        Func<float, float> shownShare = seconds =>
        {
            int frames = (int)(seconds / Frame), shown = 0;
            for (int i = 0; i < frames; i++)
            {
                PlayerLoop.Frame(Frame);
                shown += engine.IsBlinking(50) ? 1 : 0;
            }
            return (float)shown / frames;
        };

        engine.AddJammer(5, 50, jammer);
        // An ally's jammer is not tracked.
        engine.AddJammer(4, 40, jammer);
        Assert.Equal(1f, shownShare(5f));
        Assert.False(engine.IsBlinking(40));

        // Equal powers: 3.5 s cycles, shown 85 % of each.
        _container.Build<ajb>().RaiseRadarActivated(5, radar);
        shownShare(Frame);
        Assert.InRange(shownShare(7f), 0.83f, 0.87f);

        _container.Build<ajb>().RaiseRadarDeactivated(5, radar);
        shownShare(1f);
        Assert.Equal(1f, shownShare(5f));

        engine.RemoveJammer(5, 50, false, jammer);
        Assert.Equal(0f, shownShare(1f));
    }

    [Fact]
    public void EachFireOrLaserPressDeclaresTheNextCooldownTickOfTheCurrentSlotOnce()
    {
        var legacyRoot = new Svelto.ES.Legacy.EnginesRoot();
        legacyRoot.AddEngine(_container.Inject(new ShieldChargeInputEngine()));
        var input = new ShieldInput();
        legacyRoot.AddComponent(input);
        ChargeStore charges = _container.Build<ChargeStore>();
        charges.SetCurrentWeaponSlotIndex(Me, 2);

        input.Press(21);
        input.Press(21);
        Assert.Equal(1f, charges.GetNextCDTickForSlot(2));
        input.Press();
        input.Press(21);
        Assert.Equal(2f, charges.GetNextCDTickForSlot(2));

        // The laser takes the tick two slots back; slot 0 has none yet.
        input.Press();
        input.Press(22);
        Assert.Equal(1f, charges.GetNextCDTickForSlot(2));

        charges.SetCurrentWeaponSlotIndex(Me, ShieldChargeInputEngine.MaxStacks);
        input.Press();
        input.Press(21);
        Assert.Equal(0f, charges.GetNextCDTickForSlot(ShieldChargeInputEngine.MaxStacks));
    }

    [Fact]
    public void ATeleportReleaseAsksForATeleportUnlessOtherAttemptsAreUnderWayOrTheCursorIsOut()
    {
        ITeleportCooldownController cooldown = _container.Build<ITeleportCooldownController>();
        var teleport = new TeleportInput(_container.Build<CommandBuilder>(), _container.Build<ICursorMode>(), cooldown);
        Func<int> requests = () => _sent.events.FindAll(sent => sent == NetworkEvent.RequestTeleport).Count;

        teleport.OnTeleportStateChanged(true);
        Assert.Equal(0, requests());
        teleport.OnTeleportStateChanged(false);
        Assert.Equal(1, requests());

        // Two attempts still running elsewhere (the pause menu holds its own open) refuse it.
        cooldown.TeleportAttemptStarted();
        cooldown.TeleportAttemptStarted();
        teleport.OnTeleportStateChanged(true);
        teleport.OnTeleportStateChanged(false);
        Assert.Equal(1, requests());
        cooldown.TeleportAttemptEnded();
        cooldown.TeleportAttemptEnded();
        teleport.OnTeleportStateChanged(true);
        teleport.OnTeleportStateChanged(false);
        Assert.Equal(2, requests());

        ((SimulationCursorMode)_container.Build<ICursorMode>()).SwitchMode(CursorMode.Lock);
        teleport.OnTeleportStateChanged(true);
        teleport.OnTeleportStateChanged(false);
        Assert.Equal(2, requests());
    }

    LocalWeapon AddWeapon(int id, bool mine)
    {
        var gameObject = new GameObject("weapon" + id);
        LocalWeapon weapon = gameObject.AddComponent<LocalWeapon>();
        weapon.weaponOwnedByMe = mine;
        gameObject.AddComponent<NanoHolder>();
        gameObject.AddComponent<AeroflakHolder>();
        gameObject.AddComponent<LockOnHolder>();
        _nodeRoot.BuildEntity(id, gameObject);
        return weapon;
    }

    /// <summary>
    /// A weapon of the nano, aeroflak and lock-on kinds at once.
    /// </summary>
    sealed class LocalWeapon : MonoBehaviour, IWeaponOwnerComponent, INanoCanHealComponent, IAeroflakNoExplosionDataComponent,
        IPlayersExcludedFromLockOnComponent
    {
        public int ownerId { get; set; }
        public int machineId { get; set; }
        public bool weaponOwnedByMe { get; set; }
        public bool ownedByAi { get; set; }
        public bool isEnemy { get; set; }
        public HashSet<int> playersCantBeHealed { get; } = new HashSet<int>();
        public HashSet<int> machinesExcludedFromExplosion { get; } = new HashSet<int>();
        public HashSet<int> playersExcludedFromLockOn { get; } = new HashSet<int>();
    }

    sealed class NanoHolder : UnityNodeHolder<CloakNanoNode> { }
    sealed class AeroflakHolder : UnityNodeHolder<CloakAeroflakNode> { }
    sealed class LockOnHolder : UnityNodeHolder<CloakLockOnTargetNode> { }

    /// <summary>
    /// A HUD module slot: the cooldown engine uses its module at a slot index, which tells the
    /// module's listeners.
    /// </summary>
    sealed class ModuleSlot : MonoBehaviour, ModuleItem, IWeaponOwnerComponent, IManaDrainComponent
    {
        public ItemCategory category;
        public bool equipped;
        public bool locked;
        public bool readyEffect;
        public Material normalMaterial;
        public Material highlightMaterial;
        public GameObject icon;
        public GameObject badge;
        public readonly List<int> uses = new List<int>();
        public readonly List<bool> draining = new List<bool>();
        Action<ItemCategory, int> _used;

        public int ownerId { get; set; }
        public int machineId { get; set; }
        public bool weaponOwnedByMe { get; set; }
        public bool ownedByAi { get; set; }
        public bool isEnemy { get; set; }
        public float drainRate { get; set; }
        public Dispatcher<IManaDrainComponent, bool> activateManaDraining { get; private set; }
        public Dispatcher<IManaDrainComponent, int> manaDrained { get; private set; }

        ModuleSlot()
        {
            activateManaDraining = new Dispatcher<IManaDrainComponent, bool>(this);
            activateManaDraining.observers += (sender, on) => draining.Add(on);
            manaDrained = new Dispatcher<IManaDrainComponent, int>(this);
        }

        public void AddOnItemAdded(Action<ItemCategory, int> listener) { _used += listener; }
        public void RemoveOnItemAdded(Action<ItemCategory, int> listener) { _used -= listener; }
        public ItemCategory GetCategory() { return category; }
        public bool IsEquipped() { return equipped; }
        public void SetEquipped(bool isEquipped) { equipped = isEquipped; }
        public bool IsLocked() { return locked; }
        public void SetLocked(bool isLocked) { locked = isLocked; }
        public void __n2fd8fc718ec1ca2a886d7309(bool ready) { readyEffect = ready; }
        public Material GetNormalMaterial() { return normalMaterial; }
        public Material GetHighlightMaterial() { return highlightMaterial; }
        public GameObject GetIconObject() { return icon; }
        public GameObject GetBadgeObject() { return badge; }

        public void SetSlotIndex(int slotIndex)
        {
            uses.Add(slotIndex);
            if (_used != null)
                _used(category, slotIndex);
        }

        public void SetWeight(float weight) { throw new NotSupportedException(); }
        public float GetWeight() { throw new NotSupportedException(); }
        public IItemDescriptor GetDescriptor() { throw new NotSupportedException(); }
        public GameObject GetLabelObject() { throw new NotSupportedException(); }
        public GameObject GetBackgroundObject() { throw new NotSupportedException(); }
    }

    sealed class PowerBar : MonoBehaviour, IPowerBarDataComponent
    {
        public int flashes;
        public float powerValue { get; set; }

        public void PlayNotEnoughPowerAnimation()
        {
            flashes++;
        }
    }

    /// <summary>
    /// Character input with values on the axes given.
    /// </summary>
    sealed class ShieldInput : ShieldInputComponent
    {
        Action<InputCharacterData> _listeners;

        public void AddCharacterInputListener(Action<InputCharacterData> listener) { _listeners += listener; }
        public void RemoveCharacterInputListener(Action<InputCharacterData> listener) { _listeners -= listener; }
        public void HandleCharacterInput(InputCharacterData data) { _listeners(data); }

        public void Press(params int[] axes)
        {
            var data = new InputCharacterData();
            foreach (int axis in axes)
                data.data[axis] = 1f;
            HandleCharacterInput(data);
        }
    }

    sealed class ModuleHolder : UnityNodeHolder<CloakModuleNode> { }
    sealed class PowerBarHolder : UnityNodeHolder<PowerBarNode> { }
    sealed class ShieldHolder : UnityNodeHolder<BattleNode> { }

    /// <summary>
    /// The stats request the program's factory makes; it answers with the test's stats.
    /// </summary>
    sealed class StatsRequests : ServiceFactoryHost
    {
        public StatsRequests()
        {
            AddRelation<WeaponStatsRequest, StatsRequest>();
        }
    }

    sealed class StatsRequest : WeaponStatsRequest
    {
        internal static Dictionary<int, WeaponStatsData> stats;
        IServiceAnswer<Dictionary<int, WeaponStatsData>> _answer;

        public IServiceRequest SetAnswer(IServiceAnswer<Dictionary<int, WeaponStatsData>> answer)
        {
            _answer = answer;
            return this;
        }

        public void Execute()
        {
            _answer.succeed(stats);
        }
    }

    sealed class Hierarchy : IUnityContextHierarchyChangedListener
    {
        public ContextContainer container;

        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
            container.Inject(component);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
        }
    }
}
