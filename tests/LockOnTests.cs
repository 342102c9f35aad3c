/*
 * Binds the lock-on services in a container the way the game binds them, then places machines and
 * a camera and steps frames to check how a selected lock-on weapon acquires, keeps and ends locks.
 * Each test calls Machine first, which registers a machine in every lookup, and then
 * SelectLockOnWeapon, which joins the engine and selects the rocket. Lock-state reports collect in
 * _heard and are read through Locks as "player/machine" strings, and network sends are read from
 * _sent. The timings fit frames of 0.02 seconds, so a lock time of 1 reaches full lock in about 50
 * frames.
 */
using System;
using System.Collections.Generic;
using NetworkEvents;
using Simulation;
using Svelto.Command;
using Svelto.Context;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class LockOnTests : SceneTest
{
    const int MachineLayer = 9; // a layer of Layers.LockOnMask that is not ground
    /// <summary>
    /// The one descriptor is both the weapon's item and the item selected, so the engine sees the
    /// selected category on that weapon.
    /// </summary>
    static readonly IItemDescriptor Rocket = new WeaponDescriptor(ItemCategory.RocketLauncher, ItemSize.Medium);

    readonly ContextContainer _container = new ContextContainer(new ContextNotifier());
    readonly UnityTicker _ticker;
    readonly UnityEnginesRoot _nodeRoot;
    /// <summary>
    /// Every LockOnData the state observer reports, in order of arrival. Nothing is removed during
    /// a test.
    /// </summary>
    readonly List<LockOnData> _heard = new List<LockOnData>();
    readonly ServerEvents _sent = new ServerEvents();
    /// <summary>
    /// The tests dispatch on these two directly, and SelectLockOnWeapon wraps them in the observers
    /// the engine is given.
    /// </summary>
    readonly HealthChangedObservable _healthChangedObservable = new HealthChangedObservable();
    readonly MachineDestroyedObservable _machineDestroyedObservable = new MachineDestroyedObservable();

    public LockOnTests()
    {
        // As MainSimulation.BindTypes and SetupNetworkContainer: the node root is ticked first.
        _ticker = new UnityTicker();
        _nodeRoot = NodeRoot(_ticker);
        _container.Bind<IGameObjectFactory>().AsSingle(new GameObjectFactory(new Hierarchy { container = _container }));
        _container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        _container.Bind<NetworkEventSender>().AsSingle<PhotonNetworkEventSender>();
        _container.Bind<IPlayerIdentity>().AsSingle(new PlayerIdentityProvider());
        _container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        _container.Bind<ITeamInfo>().AsSingle<TeamInfo>();
        _container.BindSelf<LockOnMarker>();
        _container.BindSelf<EntityLookup>();
        _container.BindSelf<PlayerIdRegistry>();
        _container.BindSelf<SessionState>();
        _container.BindSelf<RigidbodyRegistry>();
        _container.BindSelf<GameEventRegistry>();
        _container.BindSelf<ItemRegistry>();
        _container.BindSelf<GameObjectPool>();
        _container.BindSelf<LockedOnEffectPresenter>();
        _container.BindSelf<ModuleActionBroadcaster>();
        // The event is built from the broadcaster's own binding, so that binding must come first.
        _container.Bind<ModuleActionEvent>().AsSingle(new ModuleActionEvent(_container.Build<ModuleActionBroadcaster>()));
        _container.BindSelf<LockOnStateObservable>();
        ((PlayerIdentityProvider)_container.Build<IPlayerIdentity>()).SetLocalPlayer(1, 1);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 1, 1);
    }

    Camera Camera(Vector3 position)
    {
        // The MainCamera tag lets Camera.main find it. The camera looks along +z until a test
        // turns it.
        var camera = new GameObject("camera") { tag = "MainCamera" };
        camera.transform.position = position;
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// A player's machine at the position: a tagged root with its body, a hull collider over the
    /// 3x3x3 grid, and live cubes in the given cells.
    /// </summary>
    MachineBuilderDataStore Machine(int playerId, int machineId, int teamId, Vector3 position, params Byte3[] cells)
    {
        var root = new GameObject("machine" + machineId) { tag = "Machine" };
        root.transform.position = position;
        Rigidbody body = root.AddComponent<Rigidbody>();
        // The centre of mass (0.3, 0.3, 0.3) puts the 0.6-wide hull collider over local 0 to 0.6
        // on each axis, which makes each of the 3 cells 0.2 wide.
        body.centerOfMass = new Vector3(0.3f, 0.3f, 0.3f);
        var hull = new GameObject("hull") { layer = MachineLayer };
        hull.transform.SetParent(root.transform, false);
        BoxCollider collider = hull.AddComponent<BoxCollider>();
        collider.center = body.centerOfMass;
        collider.size = new Vector3(0.6f, 0.6f, 0.6f);
        var grid = new MachineBuilderDataStore();
        grid.SetSize(3, 3, 3);
        foreach (Byte3 cell in cells)
            grid.AddMachinePartSilent(cell, new EquipmentItem { gridPosition = cell, health = 10, cubeInfo = new CubeInfo(1, null, new List<ConnectionPoint>()) }, hull);

        // The root and body are looked up by machine id and the team by player id, all under
        // TargetType.Player.
        _container.Build<EntityLookup>().RegisterRoot(TargetType.Player, machineId, root);
        _container.Build<PlayerIdRegistry>().RegisterPlayer(TargetType.Player, playerId, machineId);
        _container.Build<PlayerIdRegistry>().RegisterMachine(TargetType.Player, playerId, machineId);
        _container.Build<ITargetLookup>().RegisterTarget(TargetType.Player, playerId, teamId);
        _container.Build<SessionState>().AddTarget(TargetType.Player, playerId);
        _container.Build<ITeamInfo>().RegisterCollisionGrid(TargetType.Player, machineId, grid);
        _container.Build<RigidbodyRegistry>().RegisterRigidbody(TargetType.Player, machineId, body);
        // The grid is returned so a test can kill cubes on it.
        return grid;
    }

    /// <summary>
    /// The local machine's rocket launcher, selected, with the lock-on engine joined as
    /// MainSimulation.SetUpEntitySystem joins it.
    /// </summary>
    WeaponComponents SelectLockOnWeapon()
    {
        var healthChangedObserver = new HealthChangedObserver(_healthChangedObservable);
        var machineDestroyedObserver = new MachineDestroyedObserver(_machineDestroyedObservable);
        var lockOnStateObservable = _container.Build<LockOnStateObservable>();
        // The injected engine is added both as a node-root engine and to the ticker.
        LockOnEngine lockOnEngine = _container.Inject(new LockOnEngine(lockOnStateObservable, healthChangedObserver, machineDestroyedObserver));
        _nodeRoot.AddEngine(lockOnEngine);
        _ticker.Add(lockOnEngine);
        // Every state change the observable reports is appended to _heard.
        new LockOnStateObserver(lockOnStateObservable).AddAction(_heard.Add);

        var weaponObject = new GameObject("rocket");
        var weapon = weaponObject.AddComponent<WeaponComponents>();
        // At 0.02 seconds a frame, a lock time of 1 is 50 frames to full lock, and the 0.5 release
        // time is 25 frames of grace.
        weapon.lockTime = 1f;
        weapon.changeLockTime = weapon.fullLockReleaseTime = 0.5f;
        // The crosshair must stay inside the cone this dot sets. Turning the camera 90 degrees
        // drops the dot to 0 and loses the target.
        weapon.lockOnConeDot = 0.9f;
        weapon.ownerId = 1;
        // Machine 4 is local player 1's machine. Only the last test places it.
        weapon.machineId = 4;
        weapon.weaponOwnedByMe = true;
        weapon.maxRange = 100f;
        weapon.itemDescriptor = Rocket;
        weaponObject.AddComponent<LockOnTargetNodeHolder>();
        // The holder makes the weapon an entity of the node root. The frame after lets the engine
        // take it in before the weapon is selected.
        _nodeRoot.BuildEntity(11, weaponObject);
        PlayerLoop.Frame(Frame);
        _container.Build<ItemRegistry>().NotifyWeaponSelected(4, Rocket);
        return weapon;
    }

    List<string> Locks()
    {
        // An ended lock reports target machine -1, so it shows as "7/-1".
        return _heard.ConvertAll(data => data.targetPlayerId + "/" + data.targetMachineId + (data.hasAcquiredLock ? " locked" : ""));
    }

    [Fact]
    public void AimingAtAnEnemyClimbsToFullLockThenLosingItEndsTheLockAfterTheGraceTime()
    {
        Machine(7, 2, 2, new Vector3(0f, 0f, 10f), new Byte3(1, 1, 0), new Byte3(1, 1, 1));
        // The camera sits at x and y 0.3 looking along +z, so its ray runs through the (1,1)
        // column of the machine at z 10.
        Camera camera = Camera(new Vector3(0.3f, 0.3f, 0f));
        SelectLockOnWeapon();
        LockOnMarker marker = _container.Build<LockOnMarker>();

        PlayerLoop.Frame(Frame);
        Assert.Equal(new[] { "7/2" }, Locks());
        Assert.Equal(1, marker.lockStage);
        // The marker starts on the cube the crosshair is on.
        Assert.Equal(new Vector3(0.2f, 0.2f, 10f), marker.targetPosition);
        Assert.Empty(_sent.events);

        // A stage every half lock time; only the full lock is sent.
        PlayerLoop.Frames(24, Frame);
        // 25 frames, 0.5 seconds, still leave stage 1. Two more frames pass the half lock time.
        Assert.Equal(1, marker.lockStage);
        PlayerLoop.Frames(2, Frame);
        Assert.Equal(2, marker.lockStage);
        PlayerLoop.Frames(26, Frame);
        Assert.Equal(new[] { "7/2", "7/2", "7/2 locked" }, Locks());
        Assert.Equal(3, marker.lockStage);
        // (0.3, 0.3, 10.3) is the machine at z 10 plus the body's centre of mass. The start (0.2,
        // 0.2, 10) is cell (1,1,0) at 0.2 per cell.
        Assert.Equal(new Vector3(0.3f, 0.3f, 10.3f), marker.targetPosition);
        // The third byte carries the stage: 3 here and 0 in the end send below. The last byte is
        // the weapon's category.
        Assert.Equal(new byte[] { 1, 7, 3, (byte)ItemCategory.RocketLauncher }, Assert.Single(_sent.data));

        // Looking away, the full lock holds for the release time, then ends and is sent.
        camera.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        // 20 frames, 0.4 seconds, fall inside the 0.5-second release time, and the 10 after them
        // pass it.
        PlayerLoop.Frames(20, Frame);
        Assert.Equal(3, marker.lockStage);
        PlayerLoop.Frames(10, Frame);
        Assert.Equal(0, marker.lockStage);
        Assert.Equal("7/-1", Locks()[3]);
        Assert.Equal(new[] { NetworkEvent.LockOn, NetworkEvent.LockOn }, _sent.events);
        Assert.Equal(0, _sent.data[1][2]);
    }

    [Fact]
    public void ALockMovesToTheNextCubeWhenTheLockedOneIsDestroyedAndEndsWithTheLastOne()
    {
        MachineBuilderDataStore grid = Machine(7, 2, 2, new Vector3(0f, 0f, 10f), new Byte3(1, 1, 0), new Byte3(1, 1, 1));
        Camera(new Vector3(0.3f, 0.3f, 0f));
        SelectLockOnWeapon();
        LockOnMarker marker = _container.Build<LockOnMarker>();
        PlayerLoop.Frames(2, Frame);

        // A destroyed cube has health 0 and is also cleared from the grid.
        grid.GetCubeData(new Byte3(1, 1, 0)).GetItem().health = 0;
        grid.ClearCube(new Byte3(1, 1, 0));
        PlayerLoop.Frames(2, Frame);
        // The lock moves to cube (1,1,1) behind it on the same ray, and no report is heard for
        // that move.
        Assert.Equal(1, marker.lockStage);

        grid.GetCubeData(new Byte3(1, 1, 1)).GetItem().health = 0;
        grid.ClearCube(new Byte3(1, 1, 1));
        PlayerLoop.Frames(3, Frame);
        // With no cube left under the crosshair no new lock starts.
        Assert.Equal(0, marker.lockStage);
        Assert.Equal(new[] { "7/2", "7/-1" }, Locks());
    }

    [Fact]
    public void AlliesExcludedMachinesAndAPausedWeaponGetNoLock()
    {
        // Player 5 shares team 1 with the local player. Player 7 is on team 2, 5 to the right.
        Machine(5, 3, 1, new Vector3(0f, 0f, 10f), new Byte3(1, 1, 0));
        Machine(7, 2, 2, new Vector3(5f, 0f, 10f), new Byte3(1, 1, 0));
        Camera camera = Camera(new Vector3(0.3f, 0.3f, 0f));
        var weapon = SelectLockOnWeapon();
        PlayerLoop.Frames(3, Frame);
        Assert.Empty(_heard);

        // The camera now looks through player 7's machine, but that machine's id 2 is excluded.
        camera.transform.position = new Vector3(5.3f, 0.3f, 0f);
        weapon.playersExcludedFromLockOn.Add(2);
        PlayerLoop.Frames(3, Frame);
        Assert.Empty(_heard);

        // Another item of the selected category, told through the health-changed observer,
        // ends the lock and pauses locking until the machine-destroyed observer tells it gone.
        weapon.playersExcludedFromLockOn.Clear();
        PlayerLoop.Frame(Frame);
        // A second descriptor of the same category as the selected rocket.
        IItemDescriptor other = new WeaponDescriptor(ItemCategory.RocketLauncher, ItemSize.Medium);
        _healthChangedObservable.Dispatch(ref other);
        PlayerLoop.Frames(3, Frame);
        Assert.Equal(new[] { "7/2", "7/-1" }, Locks());
        _machineDestroyedObservable.Dispatch(ref other);
        PlayerLoop.Frame(Frame);
        // Locking resumes on the next frame and reports player 7 again.
        Assert.Equal(new[] { "7/2", "7/-1", "7/2" }, Locks());
    }

    [Fact]
    public void ALockOnItemWhoseLastWeaponIsGoneCanBeSelectedAgainWhileOtherWeaponsRemain()
    {
        // No machine is placed, so nothing can be locked. The check is that selecting the rocket
        // again, after its only weapon is destroyed and with a seeker left on machine 4, reports
        // no lock.
        WeaponComponents rocket = SelectLockOnWeapon();
        var seeker = new GameObject("seeker").AddComponent<WeaponComponents>();
        seeker.weaponOwnedByMe = true;
        seeker.machineId = 4;
        seeker.itemDescriptor = new WeaponDescriptor(ItemCategory.Seeker, ItemSize.Medium);
        seeker.gameObject.AddComponent<LockOnTargetNodeHolder>();
        _nodeRoot.BuildEntity(12, seeker.gameObject);
        UnityEngine.Object.Destroy(rocket.gameObject);
        // This frame lets the destroyed rocket leave before it is selected again.
        PlayerLoop.Frame(Frame);

        _container.Build<ItemRegistry>().NotifyWeaponSelected(4, Rocket);
        PlayerLoop.Frame(Frame);

        Assert.Empty(_heard);
    }

    [Fact]
    public void TheSweepFindsTheOccupiedCellsAlongTheRayInTheBodysGridUpToTheResultLength()
    {
        var body = new GameObject("machine").AddComponent<Rigidbody>();
        body.position = new Vector3(10f, 0f, 0f);
        body.rotation = Quaternion.Euler(0f, 90f, 0f);
        var grid = new MachineBuilderDataStore();
        grid.SetSize(8, 8, 8);
        var tint = new Byte3(9, 9, 9);
        // Along x 1, y 1 the cubes sit at z 1, 2, 3, 5 and 6. Cube (2,1,4) is off that line.
        foreach (var cell in new[] { new Byte3(1, 1, 1), new Byte3(1, 1, 2), new Byte3(1, 1, 3), new Byte3(1, 1, 5), new Byte3(1, 1, 6), new Byte3(2, 1, 4) })
            grid.AddMachinePartSilent(cell, new EquipmentItem { gridPosition = cell, health = 10, tint = cell.z == 3 ? tint : default(Byte3), cubeInfo = new CubeInfo(1, null, new List<ConnectionPoint>()) }, null);
        // Cell 2 is dead and cell 3's tint equals the tint given to the request, so neither is
        // reported and only 1, 5 and 6 remain.
        grid.GetCubeData(new Byte3(1, 1, 2)).GetItem().health = 0;
        // The body faces +x, so its local +z runs along world +x; the ray enters at local z 0.2.
        var request = new ShieldSweepCollector.SweepRequest();
        request.Initialize(new Vector3(10.2f, 0.3f, -0.3f), body, new Vector3(0f, 0.3f, -0.3f), Vector3.right, 20f, grid, TargetType.Player, tint);

        var hits = new HitResult[20];
        int count = ShieldSweepCollector.SweepHits(request, hits);
        // Only the first count entries of the result hold hits.
        var found = new List<Byte3>(Array.ConvertAll(hits, hit => hit.hitData.Cell)).GetRange(0, count);
        // The set leaves the middle order open. The nearest cell first and the farthest last are
        // checked separately.
        Assert.Equal(new[] { new Byte3(1, 1, 1), new Byte3(1, 1, 5), new Byte3(1, 1, 6) }, new HashSet<Byte3>(found));
        Assert.Equal(new Byte3(1, 1, 1), found[0]);
        Assert.Equal(new Byte3(1, 1, 6), found[count - 1]);

        // A one-entry result stops the sweep at the first hit, the nearest cell.
        hits = new HitResult[1];
        Assert.Equal(1, ShieldSweepCollector.SweepHits(request, hits));
        Assert.Equal(new Byte3(1, 1, 1), hits[0].hitData.Cell);

        // The sweep ends where its length, counted from its start, runs out.
        request.Initialize(new Vector3(10.2f, 0.3f, -0.3f), body, new Vector3(0f, 0.3f, -0.3f), Vector3.right, 11f, grid, TargetType.Player, tint);
        hits = new HitResult[20];
        count = ShieldSweepCollector.SweepHits(request, hits);
        // With length 11 only cell 1 is reached.
        Assert.Equal(new[] { new Byte3(1, 1, 1) }, new HashSet<Byte3>(new List<HitResult>(hits).GetRange(0, count).ConvertAll(hit => hit.hitData.Cell)));
    }

    [Fact]
    public void EachEnemyLockingOnGetsAPooledArrowPointingAtItUpToTheCapUntilItsLockEnds()
    {
        // Local player 1's machine 4 sits at the origin, and enemies 7, 8 and 9 sit 20 away along
        // +z, +x and -x.
        Machine(1, 4, 1, Vector3.zero);
        Machine(7, 2, 2, new Vector3(0f, 0f, 20f));
        Machine(8, 3, 2, new Vector3(20f, 0f, 0f));
        Machine(9, 5, 2, new Vector3(-20f, 0f, 0f));
        Camera(new Vector3(0f, 5f, -10f));
        // As MainSimulation.SetupTickables; the scene's data script is injected on adding.
        var presenter = _container.Build<LockedOnEffectPresenter>();
        _ticker.Add(presenter);
        var arrowPrefab = new GameObject("arrow");
        var data = new GameObject("lockWarnings").AddComponent<LockedOnEffectData>();
        data.lockedOnArrows = arrowPrefab;
        // At most two arrows are shown at once.
        data.MaximumLockWarnings = 2;
        _container.Inject(data);
        PlayerLoop.Frame(Frame);
        // Instantiated copies of the prefab are named "arrow(Clone)", and only active ones count.
        Func<List<GameObject>> arrows = () => new List<GameObject>(PlayerLoop.objects).FindAll(
            arrow => arrow.name == "arrow(Clone)" && arrow.activeSelf);
        Transform local = _container.Build<RigidbodyRegistry>().GetRigidbody(TargetType.Player, 4).transform;

        // Each key is a player locking onto the local machine, mapped to a value.
        presenter.ApplyLockOnEffectFromPlayer(new Dictionary<int, int> { { 7, 1 }, { 8, 3 } });
        // At the cap, player 9's lock gets no arrow.
        presenter.ApplyLockOnEffectFromPlayer(new Dictionary<int, int> { { 7, 1 }, { 8, 3 }, { 9, 2 } });
        PlayerLoop.Frame(Frame);
        List<GameObject> live = arrows();
        Assert.Equal(2, live.Count);
        // Every arrow hangs under the local machine's transform and points toward its player: +z
        // for 7, +x for 8.
        Assert.All(live, arrow => Assert.Same(local, arrow.transform.parent));
        Assert.Contains(live, arrow => (arrow.transform.forward - Vector3.forward).magnitude < 1e-3f);
        Assert.Contains(live, arrow => (arrow.transform.forward - Vector3.right).magnitude < 1e-3f);

        // Player 7 stops locking: its arrow goes back to the pool and player 9's takes it.
        GameObject arrowOf7 = live.Find(arrow => arrow.transform.forward.z > 0.9f);
        presenter.ApplyLockOnEffectFromPlayer(new Dictionary<int, int> { { 8, 3 } });
        // The arrow is released at once, without a frame.
        Assert.Single(arrows());
        presenter.ApplyLockOnEffectFromPlayer(new Dictionary<int, int> { { 8, 3 }, { 9, 3 } });
        PlayerLoop.Frame(Frame);
        // The object that pointed at player 7 now points along -x at player 9.
        Assert.True(arrowOf7.activeSelf);
        Assert.True((arrowOf7.transform.forward - Vector3.left).magnitude < 1e-3f);
        Assert.Equal(2, arrows().Count);
        // Only two copies exist in all, so the freed arrow was reused and no new one was made.
        Assert.Equal(2, new List<GameObject>(PlayerLoop.objects).FindAll(arrow => arrow.name == "arrow(Clone)").Count);
    }
}
