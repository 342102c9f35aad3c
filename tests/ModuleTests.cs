/*
 * Exercises the simulation's module systems: cooldowns and power cost, cloaking, shields, radar
 * jamming, shield charge input and teleport input. They all run inside one dependency container
 * that the constructor wires up. Each test adds only the engines it needs, builds entities through
 * the shared node root with AddModule, AddMachine and AddWeapon, and calls
 * NotifyFrameworkInitialized before stepping frames with PlayerLoop. Network events are recorded
 * in _sent and asserted in order, and per-item stats come from the _stats table served for
 * operation 47. Private HUD state is read through reflection by Hud. The frame counts in the tests
 * fit a 0.02 s step: 50 frames are one second.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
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
    /// <summary>
    /// Id of the local player. AddModule marks a module as owned by the local player only when its
    /// owner id equals this value, and the cloak test expects it as the single byte of the
    /// invisible broadcast.
    /// </summary>
    const int Me = 3;
    /// <summary>
    /// Machine id linked to the local player in the constructor and again by AddMachine in the
    /// local cloak test.
    /// </summary>
    const int MyMachine = 30;
    /// <summary>
    /// Name of the float property on the cloak material. CloakMaterial sets it to 0.7, and the
    /// tests read it back from the machine's renderer to see how far the fade has run.
    /// </summary>
    static readonly string CloakFloat = StringLookup.Get(1839989802);

    /// <summary>
    /// Drives framework initialisation and destruction for everything the container builds; tests
    /// call NotifyFrameworkInitialized on it only after their engines and entities exist.
    /// </summary>
    readonly ContextNotifier _notifier = new ContextNotifier();
    readonly ContextContainer _container;
    readonly UnityTicker _ticker;
    readonly UnityEnginesRoot _nodeRoot;
    /// <summary>
    /// Keyed by item descriptor key string, each row a Hashtable of stat name to value. It is
    /// handed out by reference in the operation 47 reply, so rows added after the handler is
    /// registered are still served.
    /// </summary>
    readonly Dictionary<string, Hashtable> _stats = new Dictionary<string, Hashtable>();

    public ModuleTests()
    {
        // Bound as MainSimulation.BindTypes binds them; the node root is ticked before the engines.
        _container = new ContextContainer(_notifier);
        _ticker = new UnityTicker();
        _nodeRoot = NodeRoot(_ticker);
        // The node root is bound as an instance so engines built by the container receive the same
        // root that the tests build entities into.
        _container.Bind<UnityEnginesRoot>().AsSingle(_nodeRoot);
        _container.Bind<IGameObjectFactory>().AsSingle(new GameObjectFactory(new Hierarchy { container = _container }));
        // Clears the static weapon stats so they are read again from the table served below rather
        // than kept from an earlier test.
        GameDataStore.weaponStats = null;
        // Operation 47 always answers with the whole _stats dictionary under parameter 1, whatever
        // the request asks for.
        PhotonServer.Handle(47, request => new OperationResponse { Parameters = { { 1, _stats } } });
        _container.Bind<IServiceRequestFactory>().AsSingle<SimulationServiceFactory>();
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
        _container.BindSelf<PowerStore>();
        _container.BindSelf<RadarJammingEngine>();
        _container.BindSelf<RadarEventBus>();
        _container.BindSelf<RadarJammerIndicators>();
        _container.BindSelf<ModuleCooldownEngine>();
        _container.BindSelf<WeaponShieldEngine>();
        _container.BindSelf<CloakStateBroadcaster>();
        // Each event wrapper here is built around the container's single broadcaster instance, so
        // a test that calls Dispatch on the broadcaster reaches whatever listens through the
        // wrapper.
        _container.Bind<CloakStateSource>().AsSingle(new CloakStateSource(_container.Build<CloakStateBroadcaster>()));
        _container.BindSelf<ModuleActionBroadcaster>();
        _container.Bind<ModuleActionEvent>().AsSingle(new ModuleActionEvent(_container.Build<ModuleActionBroadcaster>()));
        _container.BindSelf<PlayerRespawnBroadcaster>();
        _container.Bind<PlayerRespawnEvent>().AsSingle(new PlayerRespawnEvent(_container.Build<PlayerRespawnBroadcaster>()));
        _container.BindSelf<WeaponFiredObservable>();
        _container.Bind<WeaponFiredObserver>().AsSingle(new WeaponFiredObserver(_container.Build<WeaponFiredObservable>()));

        ((PlayerIdentityProvider)_container.Build<IPlayerIdentity>()).SetLocalPlayer(Me, 1);
        // Registers the local player as a target with 1 as its second value, matching
        // SetLocalPlayer. The jammer test registers player 4 with 1 and treats it as an ally, and
        // player 5 with 2 as an enemy.
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, Me, 1);
        // Links the local player to MyMachine so lookups from player to machine resolve for Me.
        _container.Build<PlayerIdRegistry>().RegisterMachine(TargetType.Player, Me, MyMachine);
        // The game server's stats table: cooldown, power cost, shield lifetime, fade-out, fade-in.
        Stats(ItemCategory.TeleportModule, 2f, 30f);
        // Shield: a 1 s cooldown, a cost of 10 and a 2 s lifetime before the shield hides.
        Stats(ItemCategory.ShieldModule, 1f, 10f, 2f);
        // Cloak: a 1 s cooldown, a drain of 5 a second (the test asserts drainRate 5), no
        // lifetime, a 0.5 s fade-out and a 0.2 s fade-in.
        Stats(ItemCategory.CloakModule, 1f, 5f, 0f, 0.5f, 0.2f);
    }

    /// <summary>
    /// Adds one row to the served table for the medium size of a category. Values map by position
    /// onto the looked-up names, so a shorter array leaves the later names out of the row rather
    /// than setting them to zero.
    /// </summary>
    void Stats(ItemCategory category, params float[] stats)
    {
        var row = new Hashtable();
        // The i-th value is stored under the i-th looked-up name, so callers must pass values in
        // this array's order.
        int[] names = { 1839995794, 1839995827, 1839995862, 1839995885, 1839994885 };
        for (int i = 0; i < stats.Length; i++)
            row[StringLookup.Get(names[i])] = stats[i];
        // The key uses the same medium size that AddModule gives every module, so each module
        // built by the tests finds its row. Calling this again for a category replaces the row.
        _stats[ItemDescriptorKey.GenerateKey(category, ItemSize.Medium).ToString()] = row;
    }

    /// <summary>
    /// Joins the cooldown engine to the node root for its entities, to the ticker for per-frame
    /// updates and to the notifier for destruction. Tests call it before building any module
    /// entity.
    /// </summary>
    ModuleCooldownEngine AddModuleCooldownEngine()
    {
        // As MainSimulation.SetUpEntitySystem joins it.
        ModuleCooldownEngine moduleCooldownEngine = _container.Build<ModuleCooldownEngine>();
        _nodeRoot.AddEngine(moduleCooldownEngine);
        _ticker.Add(moduleCooldownEngine);
        _notifier.AddFrameworkDestructionListener(moduleCooldownEngine);
        return moduleCooldownEngine;
    }

    /// <summary>
    /// Builds a module entity from one GameObject that carries owner data, module components and a
    /// cloak node holder. The badge and ready effect start inactive and the icon active, so any
    /// change the tests see was made by an engine.
    /// </summary>
    ModuleComponents AddModule(int id, ItemCategory category, int ownerId)
    {
        var gameObject = new GameObject("module" + id);
        var owner = gameObject.AddComponent<WeaponComponents>();
        owner.ownerId = ownerId;
        // True only for modules of the local player; the remote tests pass owner 5, so this is
        // false for them.
        owner.weaponOwnedByMe = ownerId == Me;
        var module = gameObject.AddComponent<ModuleComponents>();
        module.descriptor = new ModuleDescriptor(category, ItemSize.Medium);
        module.icon = new GameObject("icon");
        module.badge = new GameObject("badge");
        module.badge.SetActive(false);
        module.readyEffect = new GameObject("ready");
        module.readyEffect.SetActive(false);
        gameObject.AddComponent<CloakModuleNodeHolder>();
        // The id must differ between the entities of one test, as with 31 and 32, or 51 and 52.
        _nodeRoot.BuildEntity(id, gameObject);
        return module;
    }

    /// <summary>
    /// Sends a press of a module category through the same bus that input uses, so it reaches every
    /// engine listening for activations.
    /// </summary>
    void Use(ItemCategory category)
    {
        _container.Build<ItemCategoryEventBus>().RaiseCategoryActivated(category);
    }

    /// <summary>
    /// Records every sent network event in events, with its payload in data at the same index;
    /// tests find a payload with data[events.IndexOf(...)].
    /// </summary>
    readonly ServerEvents _sent = new ServerEvents();

    /// <summary>
    /// Names of the audio events posted so far, in posting order.
    /// </summary>
    List<string> PostedSounds()
    {
        return Fabric.EventManager.Instance.postedEvents.ConvertAll(posted => posted.name);
    }

    /// <summary>
    /// Reads a private Dictionary&lt;ItemCategory, T&gt; field of the HUD panel by name through
    /// reflection. A category with no entry gives default(T), false or 0. A wrong field name or
    /// value type throws instead of returning a value.
    /// </summary>
    T Hud<T>(string field, ItemCategory category)
    {
        var values = (Dictionary<ItemCategory, T>)typeof(ModuleStatusPanel)
            .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_container.Build<ModuleStatusPanel>());
        T value;
        values.TryGetValue(category, out value);
        return value;
    }

    /// <summary>
    /// The cloak engine is only injected and added to the node root, not added to the ticker or the
    /// notifier as the cooldown engine is.
    /// </summary>
    CloakEngine AddCloakEngine()
    {
        // As MainSimulation.SetUpEntitySystem joins it.
        CloakEngine cloakEngine = _container.Inject(new CloakEngine());
        _nodeRoot.AddEngine(cloakEngine);
        return cloakEngine;
    }

    /// <summary>
    /// Links the player to the machine, registers a rigidbody for it, and gives it a child cube
    /// whose shared material is own. The returned renderer lets tests compare renderer.material
    /// with own while the cloak swaps it.
    /// </summary>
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

    /// <summary>
    /// A fully cloaked machine is expected to show this shader with its float at 0.7.
    /// </summary>
    static Material CloakMaterial()
    {
        var cloak = new Material(Shader.Find("cloak"));
        cloak.SetFloat(CloakFloat, 0.7f);
        return cloak;
    }

    /// <summary>
    /// Keeps only the invisible and visible broadcasts, in sent order, so other traffic doesn't
    /// affect the sequence assertions.
    /// </summary>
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
        ModuleComponents cloak = AddModule(31, ItemCategory.CloakModule, Me);
        cloak.normalMaterial = CloakMaterial();
        _container.Inject(cloak);
        _container.Build<PowerStore>().powerBar = BuildPowerBar(_nodeRoot, 100f);
        var draining = new List<bool>();
        cloak.activateManaDraining.observers += (sender, on) => draining.Add(on);
        // Initialisation comes after the power bar and drain observer are set, and one frame runs
        // before the first press.
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        // The first press sends one invisible broadcast, starts the drain, shows the badge and
        // hides the icon.
        Use(ItemCategory.CloakModule);
        Assert.Equal(new[] { NetworkEvent.BroadcastInvisible }, CloakBroadcasts());
        Assert.Equal(new byte[] { Me }, _sent.data[_sent.events.IndexOf(NetworkEvent.BroadcastInvisible)]);
        Assert.Equal(new[] { true }, draining);
        Assert.Equal(5f, cloak.drainRate);
        Assert.True(cloak.badge.activeSelf);
        Assert.False(cloak.icon.activeSelf);

        // The fade waits for the medium cloak's 0.5 s.
        PlayerLoop.Frames(20, Frame);
        Assert.Equal(0f, renderer.material.GetFloat(CloakFloat));
        PlayerLoop.Frames(10, Frame);
        Assert.Equal("cloak", renderer.material.shader.name);
        Assert.Equal(0.7f, renderer.material.GetFloat(CloakFloat));

        // The second press stops the drain. The 0.2 s fade-in is over within 15 frames (0.3 s),
        // bringing back the own shader and the icon.
        Use(ItemCategory.CloakModule);
        Assert.Equal(new[] { true, false }, draining);
        PlayerLoop.Frames(15, Frame);
        Assert.Equal("cubes", renderer.material.shader.name);
        Assert.True(cloak.icon.activeSelf);

        // Once cooled down it cloaks again; a shot, then running out of power, ends it.
        PlayerLoop.Frames(50, Frame);
        Use(ItemCategory.CloakModule);
        float cost = 10f;
        // The fired-weapon event takes its cost by reference; any shot ends the cloak.
        _container.Build<WeaponFiredObservable>().Dispatch(ref cost);
        PlayerLoop.Frames(55, Frame);
        Use(ItemCategory.CloakModule);
        // Drained at 5 a second, 0.45 power lasts five frames.
        _container.Build<PowerStore>().powerBar.powerValue = 0.45f;
        // Four frames drain 4 × 0.1 = 0.4 of the 0.45 power, so the cloak still holds and draining
        // has five entries; the fifth frame empties the bar and adds the sixth, false.
        PlayerLoop.Frames(4, Frame);
        Assert.Equal(5, draining.Count);
        PlayerLoop.Frame(Frame);
        Assert.Equal(new[] { true, false, true, false, true, false }, draining);
        Assert.Equal(new[]
        {
            NetworkEvent.BroadcastInvisible, NetworkEvent.BroadcastVisible, NetworkEvent.BroadcastInvisible,
            NetworkEvent.BroadcastVisible, NetworkEvent.BroadcastInvisible, NetworkEvent.BroadcastVisible
        }, CloakBroadcasts());
        // 30 frames after the power runs out, the own shader is back on the machine.
        PlayerLoop.Frames(30, Frame);
        Assert.Equal("cubes", renderer.material.shader.name);
    }

    [Fact]
    public void TheSecondLocalCloakModuleCloaksWithItsOwnBadgeAndDrain()
    {
        // No cooldown engine here; the slot index is set by hand.
        AddCloakEngine();
        AddMachine(Me, MyMachine, new Material(Shader.Find("cubes")));
        ModuleComponents first = AddModule(31, ItemCategory.CloakModule, Me);
        ModuleComponents second = AddModule(32, ItemCategory.CloakModule, Me);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        // As ModuleCooldownEngine uses the module at its slot index.
        second.SetSlotIndex(1);

        // Only the module at slot index 1 takes the badge and the cloak's drain rate; the first
        // module stays untouched.
        Assert.True(second.badge.activeSelf);
        Assert.False(first.badge.activeSelf);
        Assert.Equal(5f, second.drainRate);
    }

    [Fact]
    public void ARemoteCloakFadesThatMachineAndLocalWeaponsLeaveItAloneUntilItRespawns()
    {
        AddCloakEngine();
        const int Ally = 5;
        // The ally gets the local player's second value of 1.
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, Ally, 1);
        Material own = new Material(Shader.Find("cubes"));
        Renderer renderer = AddMachine(Ally, 50, own);
        ModuleComponents cloak = AddModule(51, ItemCategory.CloakModule, Ally);
        // The remote cloak is given its highlight material, while the local test sets the normal
        // material.
        cloak.highlightMaterial = CloakMaterial();
        // One weapon owned by the local player and one not; only the first should react to the
        // ally's cloak.
        var mine = AddWeapon(61, true);
        var theirs = AddWeapon(62, false);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        int player = Ally;
        // The ally's player id is dispatched as a module action. The local weapon adds machine 50
        // to its heal, explosion and lock-on exclusions, while the other weapon's lists stay
        // empty.
        _container.Build<ModuleActionBroadcaster>().Dispatch(ref player);
        Assert.Equal(new[] { 50 }, mine.playersCantBeHealed);
        Assert.Equal(new[] { 50 }, mine.machinesExcludedFromExplosion);
        Assert.Equal(new[] { 50 }, mine.playersExcludedFromLockOn);
        Assert.Empty(theirs.playersCantBeHealed);
        Assert.True(cloak.badge.activeSelf);
        // 30 frames (0.6 s) finish the 0.5 s fade, leaving the ally's machine at 0.7.
        PlayerLoop.Frames(30, Frame);
        Assert.Equal(0.7f, renderer.material.GetFloat(CloakFloat));

        // The local player's respawn has no remote cloak module to reset, and the ally's still runs.
        int me = Me;
        _container.Build<PlayerRespawnBroadcaster>().Dispatch(ref me);
        _container.Build<PlayerRespawnBroadcaster>().Dispatch(ref player);
        // After the ally's own respawn all three exclusion lists are empty and the module icon is
        // back.
        Assert.Empty(mine.playersCantBeHealed);
        Assert.Empty(mine.machinesExcludedFromExplosion);
        Assert.Empty(mine.playersExcludedFromLockOn);
        Assert.True(cloak.icon.activeSelf);
        // 15 frames finish the 0.2 s fade-in to the machine's own shader.
        PlayerLoop.Frames(15, Frame);
        Assert.Equal("cubes", renderer.material.shader.name);
    }

    [Fact]
    public void AModuleUseChargesItsPowerStartsItsCooldownAndWithTooLittlePowerOnlyFlashes()
    {
        AddModuleCooldownEngine();
        ModuleComponents teleport = AddModule(11, ItemCategory.TeleportModule, Me);
        // 50 power with a cost of 30: one use leaves 20, which can't pay a second.
        PowerBar powerBar = BuildPowerBar(_nodeRoot, 50f);
        var uses = new List<int>();
        teleport.AddUsedListener((category, slot) => uses.Add(slot));
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);

        // After the first frame the ready module shows its effect and sends one broadcast whose
        // payload is built from true, Me, slot 0 and the category.
        Assert.True(teleport.readyEffect.activeSelf);
        Assert.Equal(NetworkEvent.BroadcastActivateReadyEffect, Assert.Single(_sent.events));
        Assert.Equal(new ReadyEffectPayloadBuilder().Set(true, Me, 0, ItemCategory.TeleportModule).Serialize(), _sent.data[0]);

        // The cost and cooldown are the medium teleport's stats.
        Use(ItemCategory.TeleportModule);
        // 50 − 30 = 20. The ready effect goes off with a payload that differs only in false, the
        // listener gets slot 0, and the HUD marks the module unusable until now + 2 s.
        Assert.Equal(20f, powerBar.powerValue);
        Assert.False(teleport.readyEffect.activeSelf);
        Assert.Equal(new ReadyEffectPayloadBuilder().Set(false, Me, 0, ItemCategory.TeleportModule).Serialize(), _sent.data[1]);
        Assert.Equal(new[] { 0 }, uses);
        Assert.False(Hud<bool>("_usable", ItemCategory.TeleportModule));
        Assert.Equal(Time.time + 2f, Hud<float>("_cooldownEnd", ItemCategory.TeleportModule));

        // Cooling down, a press finds no module ready.
        PlayerLoop.Frames(50, Frame);
        Assert.False(teleport.readyEffect.activeSelf);
        Use(ItemCategory.TeleportModule);
        Assert.Equal(new[] { StringLookup.Get(1840117963) }, PostedSounds());

        // Ready again, but 20 power does not cover 30.
        PlayerLoop.Frames(55, Frame);
        Assert.True(teleport.readyEffect.activeSelf);
        // 20 power can't pay 30. Nothing is charged, the warning and a second sound show, and the
        // HUD records this frame as the no-power time.
        Use(ItemCategory.TeleportModule);
        Assert.Equal(20f, powerBar.powerValue);
        Assert.True(powerBar.notEnoughPowerWarning.activeSelf);
        Assert.Equal(Time.time, Hud<float>("_noPowerTime", ItemCategory.TeleportModule));
        Assert.Equal(StringLookup.Get(1840117946), PostedSounds()[1]);
        Assert.False(Hud<bool>("_usable", ItemCategory.TeleportModule));

        // With power refilled, one frame is enough for the HUD to mark the module usable again.
        powerBar.powerValue = 100f;
        PlayerLoop.Frame(Frame);
        Assert.True(Hud<bool>("_usable", ItemCategory.TeleportModule));

        // A visible cloak state finds no cloak module to retire.
        var visible = new CloakStateInfo { visible = true };
        // Dispatching with no cloak module built must leave the rest of the test unaffected.
        _container.Build<CloakStateBroadcaster>().Dispatch(ref visible);

        // A fire of the category gives the cost back and resets its timer, so it is ready at once.
        Use(ItemCategory.TeleportModule);
        // 100 − 30 = 70. Notifying the category for slot 0 refunds the 30, and the next frame
        // shows the module ready.
        Assert.Equal(70f, powerBar.powerValue);
        _container.Build<ItemCategoryDispatcher>().NotifyCategory(ItemCategory.TeleportModule, 0);
        Assert.Equal(100f, powerBar.powerValue);
        PlayerLoop.Frame(Frame);
        Assert.True(teleport.readyEffect.activeSelf);
    }

    [Fact]
    public void ARemoteModuleShowsTheReadyStateSentForItsSlotAlsoAfterItsOwnerRespawns()
    {
        ModuleCooldownEngine engine = AddModuleCooldownEngine();
        ModuleComponents before = AddModule(51, ItemCategory.CloakModule, 5);
        _notifier.NotifyFrameworkInitialized();
        PlayerLoop.Frame(Frame);
        // Arguments are active, owner 5, slot 0 and the category; owner 5 is not Me, so this
        // module is remote.
        engine.SetWeaponActive(true, 5, 0, ItemCategory.CloakModule);
        Assert.True(before.readyEffect.activeSelf);

        // Respawned, the player's module is built anew in the same slot.
        UnityEngine.Object.Destroy(before.gameObject);
        ModuleComponents after = AddModule(52, ItemCategory.CloakModule, 5);
        PlayerLoop.Frame(Frame);
        engine.SetWeaponActive(true, 5, 0, ItemCategory.CloakModule);

        Assert.True(after.readyEffect.activeSelf);
    }

    [Fact]
    public void TheShieldModuleOpensThePooledShieldsOfItsSlotWhichShrinkAndHideOverTheirLifetime()
    {
        AddModuleCooldownEngine();
        // As MainSimulation.SetUpEntitySystem joins it.
        WeaponShieldEngine weaponShieldEngine = _container.Build<WeaponShieldEngine>();
        _nodeRoot.AddEngine(weaponShieldEngine);
        _ticker.Add(weaponShieldEngine);

        // The prefab is inactive and registered under "shield", so the pool's clones start hidden
        // until a test activates them.
        var prefab = new GameObject("shield");
        prefab.SetActive(false);
        ShieldEntity shield = prefab.AddComponent<ShieldEntity>();
        shield.playerId = Me;
        shield.target = new Vector3(0f, 0f, 6f);
        shield.animationDurationLimit = 0.5f;
        prefab.AddComponent<MeshRenderer>();
        prefab.AddComponent<BoxCollider>();
        prefab.AddComponent<BattleNodeHolder>();
        Resources.Register("shield", prefab);
        ShieldEntityFactory shields = _container.Build<ShieldEntityFactory>();
        // Two clones are made up front. Acquire hands out distinct inactive ones, counted by their
        // "shield(Clone)" names.
        shields.Preallocate("shield", 2);
        ShieldEntity arriving = shields.Acquire("shield");
        ShieldEntity launched = shields.Acquire("shield");
        Assert.Equal(2, new List<GameObject>(PlayerLoop.objects).FindAll(built => built.name == "shield(Clone)").Count);
        Assert.NotSame(arriving, launched);
        Assert.False(arriving.gameObject.activeSelf);
        // The arriving shield keeps its target 6 away; the launched one aims 60 away, so it is
        // still in flight when the module is pressed.
        launched.target = new Vector3(0f, 0f, 60f);
        arriving.gameObject.SetActive(true);
        launched.gameObject.SetActive(true);

        AddModule(21, ItemCategory.ShieldModule, Me);
        BuildPowerBar(_nodeRoot, 100f);
        _notifier.NotifyFrameworkInitialized();
        // At 60 a second, 10 frames (0.2 s) cover 12, so the shield targeting 6 has arrived and
        // opened, its collider off, while the other is still available.
        PlayerLoop.Frames(10, Frame);

        // Flying at 60 a second, the first has reached its target and opened there.
        Assert.InRange(arriving.transform.position.z, 5.99f, 6f);
        Assert.False(arriving.available());
        Assert.False(arriving.GetComponent<BoxCollider>().enabled);
        Assert.True(launched.available());

        // The press switches the module on, charges its power and opens its slot's shields.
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

        // 45 more frames make 2.1 s, past the 2 s lifetime, so the shield is hidden and its scale
        // is reset to one.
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
        // The test relies on this being the same instance added to the ticker above, since it
        // reads the blink state the ticks produce.
        RadarJammingEngine engine = _container.Build<RadarJammingEngine>();
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 5, 2);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 4, 1);
        _container.Build<PlayerIdRegistry>().RegisterMachine(TargetType.Player, 5, 50);
        var jammer = new GameObject("jammer").AddComponent<CubeRadarJammer>();
        jammer.power = 54f;
        var radar = new GameObject("radar").AddComponent<CubeEnemyRadar>();
        radar.power = 54f;
        // Steps frames for the given seconds and returns the share of those frames in which
        // machine 50's indicator blinks. frames is truncated, so passing Frame steps exactly one
        // frame; a value below Frame would give zero frames and divide by zero.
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

        // Player 5 was registered with 2, unlike the local player, so this jammer is tracked. With
        // no enemy radar it blinks in every frame.
        engine.AddJammer(5, 50, jammer);
        // An ally's jammer is not tracked.
        engine.AddJammer(4, 40, jammer);
        Assert.Equal(1f, shownShare(5f));
        Assert.False(engine.IsBlinking(40));

        // Equal powers: 3.5 s cycles, shown 85 % of each.
        _container.Build<RadarEventBus>().RaiseRadarActivated(5, radar);
        shownShare(Frame);
        Assert.InRange(shownShare(7f), 0.83f, 0.87f);

        // One second passes after the radar goes off, and then the indicator is on in every frame
        // again.
        _container.Build<RadarEventBus>().RaiseRadarDeactivated(5, radar);
        shownShare(1f);
        Assert.Equal(1f, shownShare(5f));

        // With the jammer removed, it is never shown.
        engine.RemoveJammer(5, 50, false, jammer);
        Assert.Equal(0f, shownShare(1f));
    }

    [Fact]
    public void EachFireOrLaserPressDeclaresTheNextCooldownTickOfTheCurrentSlotOnce()
    {
        var legacyRoot = new Svelto.ES.Legacy.EnginesRoot();
        legacyRoot.AddEngine(_container.Inject(new ShieldChargeInputEngine()));
        var input = new CharacterInputRelay();
        legacyRoot.AddComponent(input);
        // Sends one input frame with the given axis at 1; axis 0 sets no axis and acts as a
        // release.
        Action<int> press = axis =>
        {
            var data = new InputCharacterData();
            if (axis > 0)
                data.data[axis] = 1f;
            input.HandleCharacterInput(data);
        };
        ChargeStore charges = _container.Build<ChargeStore>();
        // The local player's current slot is 2, so presses count against slot 2.
        charges.SetCurrentWeaponSlotIndex(Me, 2);

        // Holding the press over two frames counts once: the tick is 1. A release and another
        // press make it 2.
        press(21);
        press(21);
        Assert.Equal(1f, charges.GetNextCDTickForSlot(2));
        press(0);
        press(21);
        Assert.Equal(2f, charges.GetNextCDTickForSlot(2));

        // The laser takes the tick two slots back; slot 0 has none yet.
        press(0);
        press(22);
        Assert.Equal(1f, charges.GetNextCDTickForSlot(2));

        // At slot MaxStacks a press leaves that slot's tick at 0.
        charges.SetCurrentWeaponSlotIndex(Me, ShieldChargeInputEngine.MaxStacks);
        press(0);
        press(21);
        Assert.Equal(0f, charges.GetNextCDTickForSlot(ShieldChargeInputEngine.MaxStacks));
    }

    [Fact]
    public void ATeleportReleaseAsksForATeleportUnlessOtherAttemptsAreUnderWayOrTheCursorIsOut()
    {
        ITeleportCooldownController cooldown = _container.Build<ITeleportCooldownController>();
        var teleport = new TeleportInput(_container.Build<CommandBuilder>(), _container.Build<ICursorMode>(), cooldown);
        Func<int> requests = () => _sent.events.FindAll(sent => sent == NetworkEvent.RequestTeleport).Count;

        // The press alone sends nothing; the release sends the teleport request.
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
        // With input locked the release sends nothing, and the lock is lifted before the cursor
        // case.
        teleport.SetInputLocked(true);
        teleport.OnTeleportStateChanged(true);
        teleport.OnTeleportStateChanged(false);
        Assert.Equal(2, requests());
        teleport.SetInputLocked(false);

        ((SimulationCursorMode)_container.Build<ICursorMode>()).SwitchMode(CursorMode.Lock);
        teleport.OnTeleportStateChanged(true);
        teleport.OnTeleportStateChanged(false);
        Assert.Equal(2, requests());
    }

    /// <summary>
    /// Builds a weapon entity with the three cloak node holders, so the cloak engine can reach its
    /// heal, explosion and lock-on lists. Only weaponOwnedByMe is set; the owner id keeps its
    /// default.
    /// </summary>
    WeaponComponents AddWeapon(int id, bool mine)
    {
        var gameObject = new GameObject("weapon" + id);
        var weapon = gameObject.AddComponent<WeaponComponents>();
        weapon.weaponOwnedByMe = mine;
        gameObject.AddComponent<CloakNanoNodeHolder>();
        gameObject.AddComponent<CloakAeroflakNodeHolder>();
        gameObject.AddComponent<CloakLockOnTargetNodeHolder>();
        _nodeRoot.BuildEntity(id, gameObject);
        return weapon;
    }
}
