/*
 * Tests for the weapon systems, run against a reset scene. The constructor binds shared services
 * into a context container and creates a ticker with an entity node root. Each test then adds only
 * the engines it needs, builds weapon objects through the node root, and advances frames with
 * PlayerLoop. The tests drive the code through observables, dispatchers and commands, and record
 * what comes back in lists. Fire presses, weapon selections and the fire-timing observers all use
 * machine id 4, which every weapon gets from BuildWeapon.
 */
using System;
using System.Collections.Generic;
using NetworkEvents;
using Simulation;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.Observer;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit creates a new instance for every test, so the container, ticker, node root and both result
/// lists start fresh each time.
/// </summary>
public class WeaponTests : SceneTest
{
    static readonly IItemDescriptor Laser = new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium);
    static readonly IItemDescriptor Plasma = new WeaponDescriptor(ItemCategory.PlasmaCannon, ItemSize.Medium);

    /// <summary>
    /// Every binding and build in these tests goes through this single container, so a type bound
    /// with AsSingle or BindSelf resolves to one shared instance within a test.
    /// </summary>
    readonly ContextContainer _container = new ContextContainer(new ContextNotifier());
    readonly UnityTicker _ticker;
    readonly UnityEnginesRoot _nodeRoot;
    /// <summary>
    /// These hold the machine ids announced as ready to fire, and the weapon ids refused a shot, in
    /// the order the engine reports them.
    /// </summary>
    readonly List<int> _ready = new List<int>();
    readonly List<int> _noFire = new List<int>();

    public WeaponTests()
    {
        // Made after the scene is reset. As MainSimulation.BindTypes: the node root is ticked first,
        // then the engines.
        _ticker = new UnityTicker();
        // The ticker passed here is the one the fire timing engine is later added to.
        _nodeRoot = NodeRoot(_ticker);
        _container.Bind<UnityEnginesRoot>().AsSingle(_nodeRoot);
        _container.Bind<IGameObjectFactory>().AsSingle(new GameObjectFactory(new Hierarchy { container = _container }));
        _container.BindSelf<ItemRegistry>();
        _container.BindSelf<ModuleStatusPanel>();
        _container.BindSelf<FirePressedObservable>();
        // The observer wraps the observable the container builds, so PressFire dispatches reach
        // every engine that was given this observer.
        _container.Bind<FirePressedObserver>().AsSingle(new FirePressedObserver(_container.Build<FirePressedObservable>()));
        _container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
        _container.Bind<ITeamInfo>().AsSingle<TeamInfo>();
        _container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        _container.Bind<NetworkEventSender>().AsSingle<PhotonNetworkEventSender>();
        _container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
    }

    void AddFireTimingEngine()
    {
        // As MainSimulation.SetUpEntitySystem joins the fire timing engine and its observers.
        var weaponReadyObservable = new WeaponReadyObservable();
        // The engine is added both to the node root, so it receives the weapon nodes, and to the
        // ticker, so its cooldowns advance each frame.
        var weaponNoFireObservable = new WeaponNoFireObservable();
        WeaponFireTimingEngine weaponFireEngine = _container.Inject(new WeaponFireTimingEngine(weaponReadyObservable, weaponNoFireObservable, _container.Build<FirePressedObserver>()));
        _nodeRoot.AddEngine(weaponFireEngine);
        _ticker.Add(weaponFireEngine);
        // The observers only append to the result lists; the tests assert on those lists and never
        // query the engine directly.
        new WeaponReadyObserver(weaponReadyObservable).AddAction(_ready.Add);
        new WeaponNoFireObserver(weaponNoFireObservable).AddAction(_noFire.Add);
    }

    /// <summary>
    /// All components are attached and filled in before BuildEntity is given the finished object.
    /// THolder decides which engine's nodes the weapon joins, and the fire cost of 10 is both the
    /// published cost and the base for power deficits.
    /// </summary>
    WeaponComponents BuildWeapon<THolder>(int id, IItemDescriptor item) where THolder : UnityEngine.Component
    {
        var gameObject = new GameObject("weapon" + id);
        WeaponComponents weapon = gameObject.AddComponent<WeaponComponents>();
        weapon.itemDescriptor = item;
        weapon.machineId = 4;
        weapon.weaponOwnedByMe = true;
        weapon.weaponFireCost = 10f;
        gameObject.AddComponent<THolder>();
        _nodeRoot.BuildEntity(id, gameObject);
        return weapon;
    }

    void PressFire(int machineId)
    {
        // Dispatch takes a ref, so it receives this method's own copy of the machine id.
        _container.Build<FirePressedObservable>().Dispatch(ref machineId);
    }

    List<string> PostedSounds()
    {
        // Only the event names are kept, in posting order, so tests can compare them as plain
        // strings.
        return Fabric.EventManager.Instance.postedEvents.ConvertAll(posted => posted.name);
    }

    /// <summary>
    /// The cooldown is 0.5 s between shots times 2, the group fire period entry chosen for two live
    /// weapons, giving 1 s. The frames that follow are checked against that value.
    /// </summary>
    [Fact]
    public void AFirePressOnACooledDownItemAddsTheShotDelayAndAnnouncesTheWeaponReady()
    {
        AddFireTimingEngine();
        var first = BuildWeapon<WeaponFireTimingNodeHolder>(11, Laser);
        var second = BuildWeapon<WeaponFireTimingNodeHolder>(12, Laser);
        first.delayBetweenShots = second.delayBetweenShots = 0.5f;
        first.groupFirePeriod = second.groupFirePeriod = new[] { 1f, 2f, 3f };
        BuildPowerBar(_nodeRoot, 100f);
        PlayerLoop.Frame(Frame);

        // Selecting the item is what sets the cooldown on its weapons, so the asserts come after
        // this call.
        _container.Build<ItemRegistry>().NotifyWeaponSelected(4, Laser);
        // Two live weapons pick the second multiplier of the group fire period.
        Assert.Equal(1f, first.weaponCooldown);
        // Fifteen frames fall short of the one-second cooldown, so the next press is refused and
        // reported once with weapon 11.
        Assert.Equal(1f, second.weaponCooldown);

        PressFire(4);
        Assert.Equal(new[] { 4 }, _ready);

        PlayerLoop.Frames(15, Frame);
        PressFire(4);
        Assert.Equal(new[] { 4 }, _ready);
        Assert.Equal(new[] { 11 }, _noFire);

        // After the further 40 frames the cooldown has passed, and the press is announced as ready
        // again.
        PlayerLoop.Frames(40, Frame);
        PressFire(4);
        Assert.Equal(new[] { 4, 4 }, _ready);

        // With every weapon of the item destroyed, a cooled-down press is refused too.
        PlayerLoop.Frames(60, Frame);
        // The same local is reused because Dispatch needs a variable to pass by ref.
        int id = 11;
        first.weaponDestroyed.Dispatch(ref id);
        id = 12;
        second.weaponDestroyed.Dispatch(ref id);
        PressFire(4);
        Assert.Equal(new[] { 4, 4 }, _ready);
    }

    /// <summary>
    /// The cost is 10 and the bar holds 5, so the first presses fail for lack of power. The warning
    /// lasts 0.2 s and has ended within 15 frames.
    /// </summary>
    [Fact]
    public void WithoutPowerThePressFlashesThePowerBarAndPlaysTheSoundOnceUntilAShotGoesThrough()
    {
        AddFireTimingEngine();
        var laser = BuildWeapon<WeaponFireTimingNodeHolder>(11, Laser);
        laser.delayBetweenShots = 0.5f;
        PowerBar powerBar = BuildPowerBar(_nodeRoot, 5f);
        powerBar.warningDuration = 0.2f;
        GameObject warning = powerBar.notEnoughPowerWarning;
        PlayerLoop.Frame(Frame);
        _container.Build<ItemRegistry>().NotifyWeaponSelected(4, Laser);
        // The expected sound name comes from the lookup by key, not from a literal.
        string noPowerSound = StringLookup.Get(1840117946);

        PressFire(4);
        Assert.True(warning.activeSelf);
        PlayerLoop.Frames(15, Frame);
        Assert.False(warning.activeSelf);
        PressFire(4);
        Assert.Empty(_ready);
        Assert.True(warning.activeSelf);
        // The sound appears once after two refused presses, because it does not repeat until a
        // shot has gone through.
        Assert.Equal(new[] { noPowerSound }, PostedSounds());

        powerBar.powerValue = 100f;
        PressFire(4);
        Assert.Equal(new[] { 4 }, _ready);

        // A deficit of no more than 5 % of the cost flashes the bar without the sound.
        PlayerLoop.Frames(30, Frame);
        // A deficit of 0.4 against the cost of 10 is 4 %, inside the 5 % margin, so the bar
        // flashes while the sound list stays at one entry.
        powerBar.powerValue = 9.6f;
        PressFire(4);
        Assert.True(warning.activeSelf);
        Assert.Single(PostedSounds());

        // After the shot at full power, a deficit of 8 plays the sound a second time, and the shot
        // count stays at one.
        powerBar.powerValue = 2f;
        PlayerLoop.Frames(15, Frame);
        PressFire(4);
        Assert.Equal(new[] { noPowerSound, noPowerSound }, PostedSounds());
        Assert.Equal(new[] { 4 }, _ready);
    }

    /// <summary>
    /// Machine 4 holds laser 11 and plasma 21, and machine 5 holds plasma 31. Destroying 21 removes
    /// machine 4's only plasma weapon, but neither machine 4's selected laser nor machine 5's
    /// plasma may be affected.
    /// </summary>
    [Fact]
    public void AMachineLosingItsLastWeaponOfAnItemLeavesItsOtherItemsAndOtherMachinesFiring()
    {
        AddFireTimingEngine();
        BuildWeapon<WeaponFireTimingNodeHolder>(11, Laser);
        var plasma = BuildWeapon<WeaponFireTimingNodeHolder>(21, Plasma);
        // The machine id is changed after BuildEntity has already run with 4, so the engine must
        // read it from the component rather than cache it at build time.
        BuildWeapon<WeaponFireTimingNodeHolder>(31, Plasma).machineId = 5;
        BuildPowerBar(_nodeRoot, 100f);
        PlayerLoop.Frame(Frame);
        _container.Build<ItemRegistry>().NotifyWeaponSelected(4, Laser);
        _container.Build<ItemRegistry>().NotifyWeaponSelected(5, Plasma);

        UnityEngine.Object.Destroy(plasma.gameObject);
        // This frame lets the destroyed object's removal reach the engine before anyone presses
        // fire.
        PlayerLoop.Frame(Frame);
        PressFire(4);
        PressFire(5);

        Assert.Equal(new[] { 4, 5 }, _ready);
    }

    /// <summary>
    /// The laser's 3 s delay starts with its shot. The 100 frames spent on plasma count toward it,
    /// so 25 frames after switching back are still too few, while 30 more are enough.
    /// </summary>
    [Fact]
    public void ASwitchedAwayItemsCooldownShrinksByTheTimeSpentAway()
    {
        AddFireTimingEngine();
        BuildWeapon<WeaponFireTimingNodeHolder>(11, Laser).delayBetweenShots = 3f;
        BuildWeapon<WeaponFireTimingNodeHolder>(21, Plasma).delayBetweenShots = 0.5f;
        BuildPowerBar(_nodeRoot, 100f);
        PlayerLoop.Frame(Frame);
        ItemRegistry items = _container.Build<ItemRegistry>();

        items.NotifyWeaponSelected(4, Laser);
        PressFire(4);
        items.NotifyWeaponSelected(4, Plasma);
        PlayerLoop.Frames(100, Frame);
        items.NotifyWeaponSelected(4, Laser);

        PlayerLoop.Frames(25, Frame);
        PressFire(4);
        Assert.Equal(new[] { 11 }, _noFire);
        PlayerLoop.Frames(30, Frame);
        PressFire(4);
        Assert.Equal(new[] { 4, 4 }, _ready);
    }

    [Fact]
    public void ALaserShotLaunchesAPooledProjectileFromTheMuzzleAndPublishesItsCost()
    {
        // The pool, factory and fired observable are bound only here, because only the laser
        // engines depend on them.
        _container.BindSelf<LaserProjectileObjectPool>();
        _container.BindSelf<ProjectileFactory>();
        _container.BindSelf<WeaponFiredObservable>();
        var weaponFiredObservable = _container.Build<WeaponFiredObservable>();
        LaserWeaponEngine laserWeaponEngine = _container.Inject(new LaserWeaponEngine(weaponFiredObservable));
        _nodeRoot.AddEngine(laserWeaponEngine);
        LaserTrailEngine laserTrailEngine = _container.Inject(new LaserTrailEngine());
        _nodeRoot.AddEngine(laserTrailEngine);
        _ticker.Add(laserTrailEngine);
        var costs = new List<float>();
        // Each owned shot publishes the weapon's fire cost of 10 through this observable.
        new IntraNamespacesObserver<float>(weaponFiredObservable).AddAction(costs.Add);

        var prefab = new GameObject("laserShot");
        // The prefab is inactive, so only the projectiles spawned from it count as live shots.
        prefab.SetActive(false);
        prefab.AddComponent<LaserProjectileMonoBehaviour>();
        var trailEffects = prefab.AddComponent<LaserProjectileComponents>();
        trailEffects.trailRenderer = prefab.AddComponent<TrailRenderer>();
        trailEffects.trailRenderer.time = trailEffects.defaultTrailTime = 0.5f;
        prefab.AddComponent<LaserProjectileTrailNodeHolder>();
        var weapon = BuildWeapon<LaserWeaponShootingNodeHolder>(11, Laser);
        var effects = new List<string>();
        // Each listener records the effect name joined to the weapon id, such as recoil11, so one
        // list keeps both the order and the source.
        Action<Dispatcher<IAfterEffectsComponent, int>, string> hear = (effect, name) => effect.observers += (sender, weaponId) => effects.Add(name + weaponId);
        hear(weapon.applyRecoil, "recoil");
        hear(weapon.applyCamShake, "shake");
        hear(weapon.playMuzzleFlash, "flash");
        hear(weapon.playFiringSound, "sound");
        weapon.projectilePrefab = prefab;
        weapon.muzzleFlashLocation = new GameObject("muzzle").transform;
        weapon.muzzleFlashLocation.position = new Vector3(1f, 2f, 3f);
        weapon.launchDirection = Vector3.right;
        PlayerLoop.Frame(Frame);

        int id = 11;
        weapon.createProjectile.Dispatch(ref id);
        // The prefab itself is excluded, so the filter counts only spawned projectiles.
        Func<List<GameObject>> shots = () => new List<GameObject>(PlayerLoop.objects).FindAll(
            shotObject => shotObject != prefab && shotObject.GetComponent<LaserProjectileMonoBehaviour>() != null);
        LaserProjectileMonoBehaviour shot = Assert.Single(shots()).GetComponent<LaserProjectileMonoBehaviour>();
        Assert.Equal("laserShot", shot.name);
        Assert.Equal(new Vector3(1f, 2f, 3f), shot.transform.position);
        // The direction is compared with a tolerance because the rotation is computed in floats.
        Assert.True((shot.transform.forward - Vector3.right).magnitude < 1e-4f);
        Assert.Equal(new[] { 10f }, costs);
        // The four after-effects fire once each, in this order, for a single shot.
        Assert.Equal(new[] { "recoil11", "shake11", "flash11", "sound11" }, effects);

        // The trail is cleared on the first tick after spawn and gets its time back on the next.
        TrailRenderer trail = shot.GetComponent<TrailRenderer>();
        PlayerLoop.Frame(Frame);
        // A time of -1 clears the trail, so it does not draw a streak from the projectile's
        // previous position.
        Assert.Equal(-1f, trail.time);
        PlayerLoop.Frame(Frame);
        Assert.Equal(0.5f, trail.time);

        int shotId = shot.gameObject.GetInstanceID();
        // The reset is keyed by the projectile object's instance id.
        shot.GetComponent<LaserProjectileComponents>().resetProjectile.Dispatch(ref shotId);
        PlayerLoop.Frames(45, Frame);
        // After the reset the projectile stays visible for at least 45 frames and is hidden within
        // 55.
        Assert.True(shot.gameObject.activeSelf);
        PlayerLoop.Frames(10, Frame);
        Assert.False(shot.gameObject.activeSelf);

        // Hidden, it went back to its pool: the next shot takes the same projectile.
        weapon.launchDirection = Vector3.forward;
        // Reusing the same object shows that the pool hands back the hidden projectile instead of
        // spawning a new one.
        weapon.createProjectile.Dispatch(ref id);
        Assert.True(shot.gameObject.activeSelf);
        Assert.True((shot.transform.forward - Vector3.forward).magnitude < 1e-4f);
        Assert.Single(shots());

        // Remote weapons publish no fire cost.
        weapon.weaponOwnedByMe = false;
        // The two costs so far come from the two owned shots, and this remote shot adds none.
        weapon.createProjectile.Dispatch(ref id);
        Assert.Equal(new[] { 10f, 10f }, costs);
    }

    [Fact]
    public void TheWeaponSwitchSoundFollowsTheSelectedCategory()
    {
        // Only the player is injected; it is expected to hear selections made through the shared
        // ItemRegistry.
        _container.Inject(new WeaponSwitchSoundPlayer());
        ItemRegistry items = _container.Build<ItemRegistry>();

        items.NotifyWeaponSelected(4, Plasma);
        items.NotifyWeaponSelected(4, new WeaponDescriptor(ItemCategory.Seeker, ItemSize.Medium));
        items.NotifyWeaponSelected(4, new ModuleDescriptor(ItemCategory.ShieldModule, ItemSize.Medium));

        // The module selection plays the laser sound, so a category with no sound of its own falls
        // back to that one.
        Assert.Equal(new[] { "WeaponSwitch_Plasma", "WeaponSwitch_Seeker", "WeaponSwitch_Laser" }, PostedSounds());
    }

    [Fact]
    public void BulletHolesAndSmokeAreDestroyedOnceTheirDelayHasPassed()
    {
        var announcer = new NetworkDelayedDespawnObservable();
        _container.Bind<INetworkDelayedDespawnObservable>().AsSingle(announcer);
        _container.Bind<INetworkBoltStateObservable>().AsSingle<NetworkBoltStateObservable>();
        _container.BindSelf<GameObjectPool>();
        ExpiringObjectEngine engine = _container.Inject(new ExpiringObjectEngine());
        // This engine works with the legacy engines root, so it gets a root of its own and never
        // sees the node root's entities.
        var legacyRoot = new Svelto.ES.Legacy.EnginesRoot();
        legacyRoot.AddEngine(engine);
        _ticker.Add(engine);
        var despawns = new GameObject("despawns").AddComponent<BulletDespawnTimings>();
        despawns.countdown = 0.1f;
        despawns.despawnDelay = 2f;
        // Ticked before its timings are added, it has nothing to do.
        Assert.Empty(ExceptionsLogged(() => PlayerLoop.Frame(Frame)));
        // Registering the timings object after the first frame covers the case of an engine that
        // is ticked with no component yet.
        legacyRoot.AddComponent(despawns);

        var hole = new GameObject("hole");
        announcer.Dispatch(hole);
        PlayerLoop.Frames(50, Frame);
        var smoke = new GameObject("smoke");
        // Smoke is stamped directly with the current time, 50 frames after the hole was announced,
        // so the two entries expire at different frames.
        despawns.bulletSmokeTimingList[smoke] = Time.time;

        PlayerLoop.Frames(45, Frame);
        Assert.True(hole != null);
        // The hole survives 95 frames but is gone by 105, against its 2 s delay. The countdown,
        // started at 0.1, is at or just below zero at this point, within two frames.
        Assert.InRange(despawns.countdown, -2 * Frame, 0f);
        PlayerLoop.Frames(10, Frame);
        Assert.True(hole == null);
        Assert.Empty(despawns.bulletHoleTimingList);
        // The smoke, stamped 50 frames later, outlives the hole and is gone 50 frames after it.
        Assert.True(smoke != null);
        PlayerLoop.Frames(50, Frame);
        Assert.True(smoke == null);
        Assert.Empty(despawns.bulletSmokeTimingList);
    }

    [Fact]
    public void TheShotAndMissesCommandsSendTheirDataToTheServer()
    {
        // The two commands send through the bound network sender, and this object collects the
        // events and data they produce.
        var sent = new ServerEvents();
        var shot = new ShotDataPacket();
        var misses = new MultipleFireMissData();
        misses.missPoints.Add(new Vector3(1f, 2f, 3f));
        misses.missPoints.Add(Vector3.zero);
        CommandBuilder commands = _container.Build<CommandBuilder>();

        commands.Build<FireWeaponEffectCommand>().Inject(shot).Execute();
        commands.Build<MultipleFireMissesCommand>().Inject(misses).Execute();

        Assert.Equal(new[] { NetworkEvent.FireWeaponEffect, NetworkEvent.MultipleFireMisses }, sent.events);
        Assert.Equal(shot.Serialize(), sent.data[0]);
        Assert.Equal(misses.Serialize(), sent.data[1]);
        // Two miss points give 13 bytes: one leading byte, then six bytes for each point.
        Assert.Equal(1 + 2 * 6, sent.data[1].Length);
    }

    [Fact]
    public void AWeaponIsEnsuredOnlyForAPlayerWithNoTargetYet()
    {
        _container.BindSelf<PlayerWeaponService>();
        // Player 3 already has a target, so only player 5 should have a weapon ensured.
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 3, 1);
        var ensured = new List<int>();
        new IntraNamespacesObserver<int>(_container.Build<PlayerWeaponService>()).AddAction(ensured.Add);
        CommandBuilder commands = _container.Build<CommandBuilder>();

        commands.Build<EnsurePlayerWeaponCommand>().Inject(new ByteMessage(3)).Execute();
        commands.Build<EnsurePlayerWeaponCommand>().Inject(new ByteMessage(5)).Execute();

        Assert.Equal(new[] { 5 }, ensured);
    }

    [Fact]
    public void ANanoBeamStopFindsTheHitCubeOnAPlayersMachineAndDispatchesItsObject()
    {
        _container.BindSelf<SessionState>();
        _container.BindSelf<PlayerIdRegistry>();
        _container.BindSelf<CubeViewResolver>();
        _container.Bind<ITransformController>().AsSingle<TransformController>();
        _container.BindSelf<NetworkStopNanoBeamObservable>();
        var stopped = new List<int>();
        new NetworkStopNanoBeamObserver(_container.Build<NetworkStopNanoBeamObservable>()).AddAction(stopped.Add);
        var cube = new GameObject("cube");
        // The cube sits in a 4×4×4 grid registered under id 2, and player 7 is mapped to 2 and
        // registered as a target.
        var item = new EquipmentItem { health = 10, cubeInfo = new CubeInfo(1, null, new List<ConnectionPoint>()) };
        var position = new Byte3(1, 2, 3);
        var grid = new MachineBuilderDataStore();
        grid.SetSize(4, 4, 4);
        grid.AddMachinePartSilent(position, item, cube);
        _container.Build<ITeamInfo>().RegisterCollisionGrid(TargetType.Player, 2, grid);
        _container.Build<PlayerIdRegistry>().RegisterPlayer(TargetType.Player, 7, 2);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 7, 1);
        CommandBuilder commands = _container.Build<CommandBuilder>();
        Action stop = () => commands.Build<NanoBeamStopCommand>().Inject(new OnGrenadeProjectileImpacted(2, position)).Execute();

        // The session holds no structure under the player's team yet.
        stop();
        // Adding the target to the session is what lets the later stop calls find the structure.
        _container.Build<SessionState>().AddTarget(TargetType.Player, 1);
        stop();
        item.health = 0;
        stop();
        // Of the three stop calls only one dispatches, and the id it carries is the cube object's
        // instance id.
        Assert.Equal(new[] { cube.GetInstanceID() }, stopped);
        // Lookups under other ids than the ones the cube was registered with return nothing.
        Assert.Null(_container.Build<CubeViewResolver>().GetPlayerCubeObject(position, 3));
        Assert.Null(_container.Build<CubeViewResolver>().GetCubeObject(position, 2));
    }

    [Fact]
    public void HitsAreNotifiedBeforeTheyDamageTheCubes()
    {
        _container.BindSelf<GameEventRegistry>();
        _container.BindSelf<PlayerIdRegistry>();
        var cubeA = new EquipmentItem { health = 50 };
        var cubeB = new EquipmentItem { health = 60 };
        var heard = new List<string>();
        _container.Build<GameEventRegistry>().RegisterItemsDamagedListener((shooter, target, items) =>
            heard.Add(shooter + ">" + target + ":" + string.Join(",", items.ConvertAll(cube => cube.health))));
        var hits = new HitsData { shooterId = 1, targetId = 2, itemDescriptor = Laser };
        CommandBuilder commands = _container.Build<CommandBuilder>();

        // Running with no hits must notify no one, because the listener records exactly one call.
        commands.Build<ApplyHitsCommand>().Inject(hits).Execute();
        hits.hits[cubeA] = 30;
        hits.hits[cubeB] = 100;
        commands.Build<ApplyHitsCommand>().Inject(hits).Execute();

        // The listener sees the healths of 50 and 60 from before the damage. Afterwards 50 − 30
        // leaves 20, and 60 − 100 stops at 0.
        Assert.Equal(new[] { "1>2:50,60" }, heard);
        Assert.Equal(20, cubeA.health);
        Assert.Equal(0, cubeB.health);
    }

    [Fact]
    public void TheNextWeaponToFireAlternatesBetweenTheLeftAndRightGroupsOfTheSelectedItem()
    {
        // As MainSimulation.SetUpEntitySystem joins the targeting engine.
        _container.BindSelf<EntityLookup>();
        // No fire timing engine is added here; the test dispatches readiness itself, three times,
        // for machine 4.
        var weaponReadyObservable = new WeaponReadyObservable();
        WeaponTargetingEngine weaponTargetingEngine = _container.Inject(new WeaponTargetingEngine(new WeaponReadyObserver(weaponReadyObservable), new FiringObserver(new FiringState())));
        _nodeRoot.AddEngine(weaponTargetingEngine);
        _container.Build<EntityLookup>().RegisterRoot(TargetType.Player, 4, new GameObject("machine"));
        var next = new List<int>();
        var announced = new List<int>();
        int[] ids = { 11, 12, 13, 21 };
        float[] sides = { -1f, 1f, -2f, 5f };
        for (int i = 0; i < ids.Length; i++)
        {
            // Ids under 20 are lasers, so plasma 21 never takes part in the selected laser
            // rotation.
            var weapon = BuildWeapon<NextWeaponToFireNodeHolder>(ids[i], ids[i] < 20 ? Laser : Plasma);
            weapon.position = new Vector3(sides[i], 0f, 0f);
            // Weapon 13 is left of centre but paused, which tests that a paused weapon can still
            // be named next without being announced.
            weapon.isPaused = ids[i] == 13;
            weapon.nextElegibleWeaponToFire.observers += (sender, id) => next.Add(id);
            weapon.shotIsGoingToBeFired.observers += (sender, id) => announced.Add(id);
        }
        PlayerLoop.Frame(Frame);

        _container.Build<ItemRegistry>().NotifyWeaponSelected(4, Laser);
        for (int shot = 0; shot < 3; shot++)
        {
            int machineId = 4;
            weaponReadyObservable.Dispatch(ref machineId);
        }

        // Left of the weapons' centre: 11 and 13; right: 12. The paused 13 is not announced.
        Assert.Equal(new[] { 11, 12, 13, 12 }, next);
        // Each of the three readiness dispatches leads to at most one announcement, and only
        // unpaused weapons 11 and 12 are announced.
        Assert.Equal(new[] { 11, 12 }, announced);
    }
}
