/*
 * Tests the tesla ram engine inside a Svelto entity root. A ram touching a target presses fire,
 * and when its shot goes off it damages cubes on the target's collision grid and raises hit
 * notifications, camera shake and fire cost. The constructor binds the registries the engine
 * injects, joins the engine to the node root and the ticker, and records every observable output
 * in a list. Target builds a machine with cubes in chosen z cells and registers its grid, body and
 * session entry. RamTouching then builds machine 4's ram entity against a collider and steps a
 * frame so the engine picks it up.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC.Extensions.Context;
using Svelto.Observer;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class TeslaRamTests : SceneTest
{
    /// <summary>
    /// One shared descriptor is used both for the weapon and for the selection notifications.
    /// </summary>
    static readonly IItemDescriptor Tesla = new WeaponDescriptor(ItemCategory.TeslaRam, ItemSize.Medium);

    readonly ContextContainer _container = new ContextContainer(new ContextNotifier());
    readonly UnityEnginesRoot _nodeRoot;
    readonly FiringState _firingState = new FiringState();
    readonly TeslaRamEngine _engine;
    /// <summary>
    /// Each list records one kind of output from the engine so the tests can assert on it.
    /// </summary>
    readonly List<int> _pressed = new List<int>();
    readonly List<float> _costs = new List<float>();
    readonly List<string> _damaged = new List<string>();
    readonly List<string> _shakes = new List<string>();
    readonly List<HitInfo> _enemyHits = new List<HitInfo>();
    readonly List<HitInfo> _protoniumHits = new List<HitInfo>();
    readonly List<string> _effects = new List<string>();
    WeaponComponents _weapon;

    public TeslaRamTests()
    {
        var ticker = new UnityTicker();
        _nodeRoot = NodeRoot(ticker);
        _container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        _container.Bind<ITeamInfo>().AsSingle<TeamInfo>();
        _container.BindSelf<RigidbodyRegistry>();
        _container.BindSelf<SessionState>();
        _container.BindSelf<GameEventRegistry>();
        _container.BindSelf<ItemRegistry>();
        _container.BindSelf<FirePressedObservable>();
        _container.BindSelf<WeaponFiredObservable>();

        // As MainSimulation.SetUpEntitySystem joins the engine.
        var firingObserver = new FiringObserver(_firingState);
        // The engine gets the container's fired and pressed observables, the same ones subscribed
        // to below, plus an observer of _firingState through which remote shots are dispatched.
        _engine = _container.Inject(new TeslaRamEngine(_container.Build<WeaponFiredObservable>(), _container.Build<FirePressedObservable>(), firingObserver));
        _nodeRoot.AddEngine(_engine);
        ticker.Add(_engine);

        // Fire presses are recorded as the id of the machine that pressed, and each fired shot is
        // recorded as its cost.
        new FirePressedObserver(_container.Build<FirePressedObservable>()).AddAction(_pressed.Add);
        new IntraNamespacesObserver<float>(_container.Build<WeaponFiredObservable>()).AddAction(_costs.Add);
        // Damage is recorded as shooter>target:z cells of the damaged cubes, for example 4>2:0,10.
        _container.Build<GameEventRegistry>().RegisterItemsDamagedListener((shooter, target, items) =>
            _damaged.Add(shooter + ">" + target + ":" + string.Join(",", items.ConvertAll(cube => cube.gridPosition.z))));
        // Shakes are recorded as the hit-taken and weapon-fired flags.
        _engine.CameraShakeService.onShake += (hitTaken, weaponFired) => _shakes.Add(hitTaken + "," + weaponFired);
    }

    /// <summary>
    /// A target at the position with cubes of 20 health in the given cells along z, added in that
    /// order; its player is in the session.
    /// </summary>
    Collider Target(TargetType targetType, int playerId, int machineId, Vector3 position, params byte[] cells)
    {
        var root = new GameObject("target" + machineId);
        root.transform.position = position;
        Rigidbody body = root.AddComponent<Rigidbody>();
        var grid = new MachineBuilderDataStore();
        // A 1 by 1 by 21 grid puts cells 0 to 20 on a single line along z.
        grid.SetSize(1, 1, 21);
        foreach (byte z in cells)
            grid.AddMachinePartSilent(new Byte3(0, 0, z), new EquipmentItem { gridPosition = new Byte3(0, 0, z), health = 20, cubeInfo = new CubeInfo(1, null, new List<ConnectionPoint>()) }, root);
        // The grid, the body and the session entry are keyed by the target type and ids the ram
        // names later, so the engine can find them all from the ram alone.
        _container.Build<ITeamInfo>().RegisterCollisionGrid(targetType, machineId, grid);
        _container.Build<RigidbodyRegistry>().RegisterRigidbody(targetType, machineId, body);
        _container.Build<SessionState>().AddTarget(targetType, playerId);
        return root.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Machine 4's ram, at rest one unit ahead of the machine, touching the collider.
    /// </summary>
    TeslaRamComponents RamTouching(Collider collider, TargetType targetType, int playerId, int machineId)
    {
        var machine = new GameObject("machine4");
        var ramObject = new GameObject("ram");
        ramObject.transform.SetParent(machine.transform, false);
        // One unit forward in the machine is the rest position the engine brings the ram back to.
        ramObject.transform.localPosition = new Vector3(0f, 0f, 1f);
        _weapon = ramObject.AddComponent<WeaponComponents>();
        _weapon.ownerId = 1;
        // Machine id 4 is what the fire press and the damage record report as the shooter.
        _weapon.machineId = 4;
        _weapon.weaponOwnedByMe = true;
        _weapon.itemDescriptor = Tesla;
        _weapon.cameraShake = new GameObject("camera").AddComponent<CameraShake>();
        _weapon.cameraShakeDuration = 0.1f;
        _weapon.cameraShakeMagnitude = 0.5f;
        // A cost of 15 and damage of 30 give the single 15 in _costs and the 20 plus 10 split over
        // two cubes in the first test.
        _weapon.weaponFireCost = 15f;
        _weapon.damage = 30;
        _weapon.position = new Vector3(0f, 0f, 3f);
        _weapon.hitEnemy.observers += (sender, hit) => _enemyHits.Add(hit);
        _weapon.hitProtonium.observers += (sender, hit) => _protoniumHits.Add(hit);
        TeslaRamComponents ram = ramObject.AddComponent<TeslaRamComponents>();
        // With the machine at the origin the hit point is (0,0,1), and the enemy hit reports this
        // position.
        ram.hitPoint = ramObject.transform.position;
        ram.teslaEnabled.observers += (sender, id) => _effects.Add("on" + id);
        ram.teslaDisabled.observers += (sender, id) => _effects.Add("off" + id);
        ramObject.AddComponent<TeslaRamNodeHolder>();
        ram.targetColliders.Add(collider);
        ram.hasTarget = true;
        ram.targetType = targetType;
        ram.playerId = playerId;
        ram.machineId = machineId;
        // Entity id 21 is the weapon id later used for the shot and for the effect notifications
        // on21 and off21.
        _nodeRoot.BuildEntity(21, ramObject);
        // This frame lets the engine register the new node before the test acts on it.
        PlayerLoop.Frame(Frame);
        return ram;
    }

    [Fact]
    public void ARamInContactPressesFireAndItsShotDamagesTheNearestCubeWithBeamHitShakeAndCost()
    {
        // Player 7's machine 2 sits at z=2 with cubes in cells 20, 0 and 10, added in that order.
        Collider target = Target(TargetType.Player, 7, 2, new Vector3(0f, 0f, 2f), 20, 0, 10);
        TeslaRamComponents ram = RamTouching(target, TargetType.Player, 7, 2);
        CollisionGrid grid = _container.Build<ITeamInfo>().GetCollisionGrid(TargetType.Player, 2);
        // The ram is moved away from rest to show that the engine pulls it back within a frame.
        ram.transform.localPosition = new Vector3(0f, 1f, 1f);

        PlayerLoop.Frame(Frame);
        // One frame in contact presses fire once, reported as machine 4.
        Assert.Equal(new[] { 4 }, _pressed);
        Assert.Equal(new Vector3(0f, 0f, 1f), ram.transform.localPosition);

        // The weapon about to fire is announced, as WeaponTargetingEngine does.
        Vector3 rest = _weapon.cameraShake.transform.localPosition;
        int weaponId = 21;
        _weapon.shotIsGoingToBeFired.Dispatch(ref weaponId);

        // Cube 0 lies within two units and takes 20 of the 30 damage; the rest goes to the next
        // nearest cube.
        Assert.Equal(new[] { 0, 10, 20 }, Array.ConvertAll(new byte[] { 0, 10, 20 }, z => grid.GetCubeData(new Byte3(0, 0, z)).GetItem().health));
        // Both damaged cubes appear in one event, the nearest first.
        Assert.Equal(new[] { "4>2:0,10" }, _damaged);
        HitInfo hit = Assert.Single(_enemyHits);
        Assert.Equal(TargetType.Player, hit.targetType);
        Assert.Equal(new Vector3(0f, 0f, 1f), hit.position);
        // The weapon belongs to this client, the target has a registered body, and the target is
        // not the weapon's owner.
        Assert.True(hit.ownedByMe && hit.hasRigidbody && !hit.targetIsOwner);
        Assert.Empty(_protoniumHits);
        Assert.Equal(new[] { 15f }, _costs);
        // The shake comes from firing the weapon, not from taking a hit.
        Assert.Equal(new[] { "False,True" }, _shakes);
        PlayerLoop.Frame(Frame);
        // One frame after the shot the camera is displaced but stays within 0.9 of rest, with a
        // shake magnitude of 0.5; five more frames bring it back to rest.
        Assert.NotEqual(rest, _weapon.cameraShake.transform.localPosition);
        Assert.InRange((_weapon.cameraShake.transform.localPosition - rest).magnitude, 0f, 0.9f);
        PlayerLoop.Frames(5, Frame);
        Assert.Equal(rest, _weapon.cameraShake.transform.localPosition);

        // The target leaves: its collider is dropped on the next physics tick and fire stops.
        target.gameObject.SetActive(false);
        PlayerLoop.Frames(2, Frame);
        Assert.False(ram.hasTarget);
        Assert.Empty(ram.targetColliders);
        // Fire was pressed on each of the seven frames in contact, and the two frames after the
        // target leaves add nothing.
        Assert.Equal(7, _pressed.Count);
    }

    [Fact]
    public void IgnoredInactiveAndInvalidTargetsAreDroppedAndAnInactiveRamOnlyReturnsToRest()
    {
        Collider target = Target(TargetType.Player, 7, 2, new Vector3(0f, 0f, 2f), 0);
        // An ignore-layer collider, a collider on an inactive object and the valid target are all
        // listed for the ram.
        var ignored = new GameObject("ignored") { layer = Layers.IGNORETIBERIUMCLICK }.AddComponent<BoxCollider>();
        var gone = new GameObject("gone").AddComponent<BoxCollider>();
        gone.gameObject.SetActive(false);
        TeslaRamComponents ram = RamTouching(ignored, TargetType.Player, 7, 2);
        ram.targetColliders.Add(target);
        ram.targetColliders.Add(gone);

        PlayerLoop.Frame(Frame);
        // After one frame only the valid target is left, and fire is pressed for it.
        Assert.Equal(new[] { target }, ram.targetColliders);
        Assert.Equal(new[] { 4 }, _pressed);

        // Player 8 was never added to the session, so the target becomes invalid and everything is
        // dropped.
        ram.playerId = 8;
        PlayerLoop.Frame(Frame);
        Assert.False(ram.hasTarget);
        Assert.Empty(ram.targetColliders);

        ram.playerId = 7;
        ram.hasTarget = true;
        ram.targetColliders.Add(target);
        // With the weapon inactive, the ram is only moved back to rest; _pressed keeps its single
        // entry.
        _weapon.active = false;
        ram.transform.localPosition = Vector3.up;
        PlayerLoop.Frame(Frame);
        Assert.Equal(new Vector3(0f, 0f, 1f), ram.transform.localPosition);
        Assert.Equal(new[] { 4 }, _pressed);
    }

    [Fact]
    public void ARemoteRamFiringOnABaseDamagesItWithTheProtoniumHitAndNoShakeOrCostButNotOutOfReach()
    {
        Collider teamBase = Target(TargetType.TeamBase, 30, 30, new Vector3(0f, 0f, 2f), 0, 1);
        TeslaRamComponents ram = RamTouching(teamBase, TargetType.TeamBase, 30, 30);
        // Because this client does not own the weapon, its shot produces neither shake nor cost.
        _weapon.weaponOwnedByMe = false;
        ItemRegistry items = _container.Build<ItemRegistry>();
        // Selecting the tesla raises the enabled effect for weapon 21, and selecting a laser
        // afterwards raises the disabled one.
        items.NotifyWeaponSelected(4, Tesla);
        items.NotifyWeaponSelected(4, new WeaponDescriptor(ItemCategory.LaserCannon, ItemSize.Medium));
        Assert.Equal(new[] { "on21", "off21" }, _effects);

        var firing = new FiringInfo { weaponId = 21 };
        // Firing info for weapon 21 is dispatched here as a shot from another client.
        _firingState.Dispatch(ref firing);
        Assert.Equal(new[] { "4>30:0,1" }, _damaged);
        // A hit on a base is reported as a protonium hit as well as an enemy hit.
        Assert.Equal(TargetType.TeamBase, Assert.Single(_protoniumHits).targetType);
        Assert.Single(_enemyHits);
        Assert.Empty(_costs);
        Assert.Empty(_shakes);

        // No cube within ten units of the ram: nothing is hit.
        teamBase.transform.position = new Vector3(0f, 0f, 12f);
        _firingState.Dispatch(ref firing);
        // The counts stay at one, so the second dispatch added nothing.
        Assert.Single(_damaged);
        Assert.Single(_enemyHits);
    }
}
