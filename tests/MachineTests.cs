/*
 * Tests machine engines and data stores by wiring them through an IoC ContextContainer, building
 * GameObjects by hand, then stepping PlayerLoop frames and checking component state. ContextRoot
 * acts as the hierarchy listener so that factory-built scripts get injected. Cube makes an
 * EquipmentItem with cube type 40 and paint index 3 at a given grid position and rotation, and
 * Mesh makes a positioned GameObject with a box collider for the build grid. The tests cover
 * grounding raycasts, light toggles, spawn effects, the build grid's cells, model and bounds,
 * collision pair ordering, mirror mode, rotation packets, the speedometer HUD, visibility settings
 * and input relays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class MachineTests : SceneTest
{
    const int GroundLayer = 8; // the layer of Layers.GroundMask

    /// <summary>
    /// Injects the scripts a factory builds, as MainSimulation's OnMonobehaviourAdded does.
    /// </summary>
    sealed class ContextRoot : IUnityContextHierarchyChangedListener
    {
        /// <summary>
        /// Every script built through this root is injected from this one container, so bindings
        /// made on it before building are the ones injection sees.
        /// </summary>
        public readonly ContextContainer container = new ContextContainer(new ContextNotifier());

        public void OnMonobehaviourAdded(MonoBehaviour component)
        {
            // Components implementing IComponent are skipped; every other built MonoBehaviour gets
            // its dependencies from the container.
            if (!(component is IComponent))
                container.Inject(component);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour component)
        {
        }
    }

    static EquipmentItem Cube(Byte3 position, byte rotation, params Vector3[] connections)
    {
        var points = connections.Select(offset => new ConnectionPoint(offset)).ToList();
        // Cube type 40 and paint index 3 are fixed here, and the saved-block assertions read them
        // back.
        return new EquipmentItem { gridPosition = position, rotationIndex = rotation, paintIndex = 3, cubeInfo = new CubeInfo(40, null, points) };
    }

    static GameObject Mesh(string name, Vector3 position)
    {
        var mesh = new GameObject(name);
        mesh.transform.position = position;
        // The unit box collider gives each mesh the bounds that BuildBoundsAsync later combines,
        // so cells at whole coordinates yield the ±0.5 margins in that test.
        mesh.AddComponent<BoxCollider>();
        return mesh;
    }

    [Fact]
    public void TheLocalMachineIsGroundedWhileGroundLiesWithinTwoPlusHalfItsHeightBelow()
    {
        var container = new ContextContainer(new ContextNotifier());
        var configs = new MachineConfigRegistry();
        // Config id 7 links the registry entry, the registered rigidbody and the built entity; the
        // size's y of 3 is the height in the ray length.
        configs.Register(7, new MachineConfig { machineInfo = new MachineInfo { MachineSize = new Vector3(2f, 3f, 4f) } });
        container.Bind<MachineConfigRegistry>().AsSingle(configs);
        container.BindSelf<RigidbodyRegistry>();
        var ticker = new UnityTicker();
        UnityEnginesRoot nodeRoot = NodeRoot(ticker);
        // The engine is injected before it is added, so its registry dependencies are in place
        // when the node root hands it the machine's node.
        MachineGroundingEngine engine = container.Inject(new MachineGroundingEngine());
        nodeRoot.AddEngine(engine);
        ticker.Add(engine);

        var machine = new GameObject("machine");
        var body = machine.AddComponent<Rigidbody>();
        machine.transform.position = new Vector3(0f, 10f, 0f);
        IMachineGroundedComponent grounded = machine.AddComponent<MachineGroundedMonoBehaviour>();
        // Marked as the local player's machine before the entity is built, since the test is about
        // the local machine.
        machine.AddComponent<MachineOwnerMonoBehaviour>().SetOwnedByMe(true);
        machine.AddComponent<MachineGroundedNodeHolder>();
        container.Build<RigidbodyRegistry>().RegisterRigidbody(TargetType.Player, 7, body);
        nodeRoot.BuildEntity(7, machine);

        var ground = new GameObject("ground");
        ground.layer = GroundLayer;
        // The box is 1 tall, so the extra -0.5 in each position lowers the centre by half its
        // height and puts the top exactly 3.4 or 3.6 below the machine at y = 10.
        ground.AddComponent<BoxCollider>().size = new Vector3(50f, 1f, 50f);
        // The ray is 2 + 3 / 2 = 3.5 long: a top 3.4 below is reached, 3.6 below is not.
        ground.transform.position = new Vector3(0f, 10f - 3.4f - 0.5f, 0f);
        PlayerLoop.Frame(Frame);
        Assert.True(grounded.grounded);

        ground.transform.position = new Vector3(0f, 10f - 3.6f - 0.5f, 0f);
        PlayerLoop.Frame(Frame);
        Assert.False(grounded.grounded);

        // Tilted on its side, the machine's local down finds a wall the world-down ray misses.
        machine.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        // Rotated 90° about z, local down points along +x; a wall 1 thick centred at x = 3 has its
        // near face at 2.5, within the 3.5 ray.
        ground.transform.position = new Vector3(3f, 10f, 0f);
        ground.GetComponent<BoxCollider>().size = new Vector3(1f, 50f, 50f);
        PlayerLoop.Frame(Frame);
        Assert.True(grounded.grounded);

        // Layer 0 is outside the ground mask, so the same wall no longer grounds the machine.
        ground.layer = 0;
        PlayerLoop.Frame(Frame);
        Assert.False(grounded.grounded);
    }

    [Fact]
    public void TheLightKeyTogglesTheLocalLightAndRemoteChangesReachSubscribers()
    {
        var container = new ContextContainer(new ContextNotifier());
        container.BindSelf<SceneEvents>();
        container.BindSelf<EventBus>();
        container.BindSelf<MachineLightController>();
        container.BindSelf<PlayerIdRegistry>();
        container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
        container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        container.BindSelf<EntityLookup>();
        var lights = container.Build<MachineLightController>();
        new UnityTicker().Add(lights);

        var players = container.Build<PlayerIdRegistry>();
        var lookup = container.Build<EntityLookup>();
        var switches = new Dictionary<int, HeadLightSwitch>();
        var controls = new Dictionary<int, MachineInputWrapper>();
        foreach (int playerId in new[] { 1, 2 })
        {
            var root = new GameObject("machine" + playerId);
            root.tag = "Player";
            // Players 1 and 2 map to machine ids 11 and 12, registered as roots in the lookup and
            // as both machine and player ids.
            lookup.RegisterRoot(TargetType.Player, 10 + playerId, root);
            players.RegisterMachine(TargetType.Player, playerId, 10 + playerId);
            players.RegisterPlayer(TargetType.Player, playerId, 10 + playerId);
            var light = new GameObject("light");
            light.transform.SetParent(root.transform);
            switches[playerId] = light.AddComponent<HeadLightSwitch>();
            root.AddComponent<MachineInputMonoBehaviour>();
            controls[playerId] = root.AddComponent<MachineInputWrapper>();
        }
        // Player 1 becomes the local player, while player 2 arrives as a remote spawn whose only
        // control is its own input wrapper.
        container.Build<SceneEvents>().RaiseLocalPlayerSetup(1);
        var remote = new PlayerSpawnInfo { playerId = 2, character = new CharacterComponents { machineInput = new IMachineControl[] { controls[2] } } };
        container.Build<EventBus>().RaiseRemotePlayerSpawned(remote);
        var heard = new List<string>();
        lights.SubscribeLight(switches[1], on => heard.Add("local " + on));
        lights.SubscribeLight(switches[2], on => heard.Add("remote " + on));

        var lightKey = new InputCharacterData();
        var noKey = new InputCharacterData();
        lightKey.data[(int)CharacterInputAxis.TOGGLE_LIGHT] = 1f;
        // Held down for two frames, released, pressed again: two toggles. The remote input
        // carries the light state itself: off, then on.
        controls[1].HandleCharacterInput(lightKey);
        controls[2].HandleCharacterInput(noKey);
        PlayerLoop.Frames(2, Frame);
        Assert.False(lights.IsLightOn(1));
        Assert.False(lights.IsLightOn(2));
        controls[1].HandleCharacterInput(noKey);
        PlayerLoop.Frame(Frame);
        controls[1].HandleCharacterInput(lightKey);
        controls[2].HandleCharacterInput(lightKey);
        PlayerLoop.Frame(Frame);

        Assert.True(lights.IsLightOn(1));
        // Each subscriber hears the changes of its own switch in order, so the list interleaves
        // local and remote as the frames deliver them.
        Assert.Equal(new[] { "local False", "remote False", "local True", "remote True" }, heard);
    }

    [Fact]
    public void ASpawnHidesTheMachineWhileItsEffectPlaysAtTheCentreOfMass()
    {
        var root = new ContextRoot();
        var container = root.container;
        // The factory builds through ContextRoot, so spawn effect instances are injected like any
        // other built script.
        container.Bind<IGameObjectFactory>().AsSingle(new GameObjectFactory(root));
        container.BindSelf<EventBus>();
        container.BindSelf<GameObjectPool>();
        container.BindSelf<MachineSpawnEffect>();
        var prefab = new GameObject("SpawnEffect");
        prefab.AddComponent<SpawnEffectController>().duration = 1f;
        // Initialize takes the effect prefab, whose controller lasts 1 second, and the name of the
        // sound posted with the effect.
        container.Build<MachineSpawnEffect>().Initialize(prefab, "SpawnComplete");

        var machine = new GameObject("machine");
        machine.transform.position = new Vector3(3f, 1f, 2f);
        var body = machine.AddComponent<Rigidbody>();
        // With the machine at (3, 1, 2) and its centre of mass 0.5 up, the effect is expected at
        // (3, 1.5, 2).
        body.centerOfMass = new Vector3(0f, 0.5f, 0f);
        var rigidbodies = new FasterList<LocalPlayerRigidbody>();
        rigidbodies.Add(machine.AddComponent<LocalPlayerRigidbody>());
        rigidbodies[0].rb = body;
        var renderers = new FasterList<Renderer>();
        renderers.Add(machine.AddComponent<MeshRenderer>());
        // The machine size of (3, 4, 0) has length 5, matching the expected uniform effect scale
        // of 5.
        var spawn = new PlayerSpawnInfo
        {
            mainEntityComponents = new MachineEntityComponents
            {
                machines = rigidbodies,
                machineInfo = new MachineInfo { MachineSize = new Vector3(3f, 4f, 0f) },
                machineRenderers = renderers
            }
        };
        container.Build<EventBus>().RaisePlayerSpawned(spawn);

        Assert.False(renderers[0].enabled);
        // The posted sound's parent object is the effect instance, which is how the test reaches
        // the pooled effect.
        Fabric.PostedEvent sound = Fabric.EventManager.Instance.postedEvents.Single();
        Assert.Equal("SpawnComplete", sound.name);
        GameObject effect = sound.parentGameObject;
        Assert.True(effect.activeSelf);
        Assert.Equal(new Vector3(3f, 1.5f, 2f), effect.transform.position);
        Assert.Equal(new Vector3(5f, 5f, 5f), effect.transform.localScale);

        // Sixty frames carry the effect past its 1-second duration, after which the renderers come
        // back and the effect is deactivated.
        PlayerLoop.Frames(60, Frame);
        Assert.True(renderers[0].enabled);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void AMachineBuiltThroughTheAudioFactoryCarriesItsAudio()
    {
        var root = new ContextRoot();
        // The grid is bound as CollisionGrid but built as MachineBuilderDataStore, and the same
        // instance is passed to the factory so it can be queried afterwards.
        root.container.Bind<CollisionGrid>().AsSingle<MachineBuilderDataStore>();
        CollisionGrid grid = root.container.Build<CollisionGrid>();
        var transforms = new FasterList<Transform>();
        transforms.Add(new GameObject("cube").transform);
        var items = new FasterList<EquipmentItem>();
        items.Add(Cube(new Byte3(1, 0, 2), 0));

        PlayerBodyNode node = MachineAudioFactory.CreateMachineWithAudio(new MachineConfig(), transforms, items, new Vector3(0f, 5f, 0f),
            Vector3.zero, Quaternion.identity, new MonoBehaviourFactory(root), grid, TargetType.Player);

        GameObject body = node.rigidbody.gameObject;
        Assert.NotNull(body.GetComponent<MachineMotorAudio>());
        Assert.NotNull(body.GetComponent<MachineJetAudio>());
        Assert.NotNull(body.GetComponent<MachineHoverBladeAudio>());
        Assert.Same(node.root.transform, transforms[0].parent);
        // Grid cell (1, 0, 2), with cubes 0.2 wide, lies at (0.2, 0, 0.4) from the machine origin
        // at (0, 5, 0).
        Assert.Equal(new Vector3(0.2f, 5f, 0.4f), transforms[0].position);
        Assert.Same(transforms[0].gameObject, grid.GetCubeObject(new Byte3(1, 0, 2)));
    }

    [Fact]
    public void TheBuildGridStoresCubesWithTheirTurnedConnectionCellsAndTellsItsListeners()
    {
        var grid = new MachineBuilderDataStore();
        var added = new List<Byte3>();
        var removed = new List<Byte3>();
        grid.AddCubeChangedListener((position, cell) => added.Add(position));
        grid.AddCubeRemovedListener((position, cell) => removed.Add(position));

        // Rotation 1 is a quarter turn about y, which takes the +x connection to -z.
        EquipmentItem turned = Cube(new Byte3(2, 2, 2), 1, Vector3.zero, Vector3.right);
        grid.RegisterCube(new Byte3(2, 2, 2), turned, Mesh("turned", Vector3.zero));
        // The turned +x connection occupies (2, 2, 1), a non-root cell that points back to its
        // cube, while the unturned neighbour (3, 2, 2) stays empty.
        GridCell connection = grid.GetCubeData(new Byte3(2, 2, 1));
        Assert.False(connection.IsRoot());
        Assert.Equal(new Byte3(2, 2, 2), connection.GetPosition());
        Assert.Null(grid.GetCubeData(new Byte3(3, 2, 2)));
        Assert.Equal(new[] { new Byte3(2, 2, 2) }, added);
        // The connection cell adds nothing to the count, which counts cubes rather than occupied
        // cells.
        Assert.Equal(1, grid.GetCubeCount());

        // After SetSize(3, 3, 3) the bounds checks apply, so x = 3 finds no data and x = -1 fails
        // CheckCoordinates.
        grid.SetSize(3, 3, 3);
        Assert.True(grid.HasCube(new Int3(2, 2, 2)));
        Assert.Null(grid.GetCubeData(new Int3(3, 2, 2)));
        Assert.False(grid.CheckCoordinates(new Int3(-1, 0, 0)));
        // A hit on the +x face of cell 1 (cubes 0.2 wide) names the cell beyond it, or with -1 its own.
        var hit = new RaycastHit { point = new Vector3(0.4f, 0.1f, 0.1f), normal = Vector3.right };
        Assert.Equal(2, grid.RaycastToCube(hit, 1).x);
        Assert.Equal(1, grid.RaycastToCube(hit, -1).x);

        // A null mesh removes the cube and its connection cells, through either cell.
        grid.RegisterCube(new Byte3(2, 2, 1), turned, null);
        // Removal through the connection cell clears the cube without telling the removed
        // listeners, unlike the later removal through the cube's own cell.
        Assert.Empty(removed);
        Assert.False(grid.HasCube(new Byte3(2, 2, 2)));
        // Registered again so that the second removal starts from a stored cube.
        grid.RegisterCube(new Byte3(2, 2, 2), turned, Mesh("again", Vector3.zero));
        grid.RegisterCube(new Byte3(2, 2, 2), turned, null);
        Assert.Equal(new[] { new Byte3(2, 2, 2) }, removed);
        Assert.Null(grid.GetCubeData(new Byte3(2, 2, 1)));
        Assert.Equal(0, grid.GetCubeCount());
    }

    [Fact]
    public void TheBuildGridFindsConnectedPartsBuildsTheModelAndComputesBounds()
    {
        var grid = new MachineBuilderDataStore();
        GameObject a = Mesh("a", new Vector3(0f, 0f, 0f));
        GameObject b = Mesh("b", new Vector3(1f, 0f, 0f));
        GameObject c = Mesh("c", new Vector3(4f, 0f, 2f));
        // Rotation index 6 is set on both the mesh and the item, and the saved block must keep it.
        c.transform.rotation = MachineBlockData.GetRotation(6);
        grid.RegisterCube(new Byte3(0, 0, 0), Cube(new Byte3(0, 0, 0), 0), a);
        grid.RegisterCube(new Byte3(1, 0, 0), Cube(new Byte3(1, 0, 0), 0), b);
        grid.RegisterCube(new Byte3(4, 0, 2), Cube(new Byte3(4, 0, 2), 6), c);

        // With the connected flag, the search from b also returns its neighbour a after it; c at
        // (4, 0, 2) is not adjacent and is left out.
        Assert.Equal(new[] { b, a }, grid.GetCubeObjects(new Byte3(1, 0, 0), true, false));
        Assert.Equal(new[] { b }, grid.GetCubeObjects(new Byte3(1, 0, 0), false, false));
        // The result matches c's position, the largest coordinate on each axis among the
        // registered cubes.
        Assert.Equal(new Byte3(4, 0, 2), grid.FindBoundingBox());

        // A cube put in through ReplaceCube is a block of its own, saved with the others.
        grid.ReplaceCube(new Byte3(2, 0, 0), Cube(new Byte3(2, 0, 0), 0), Mesh("d", new Vector3(2f, 0f, 0f)));
        // The model holds four blocks: a, b, c and the replaced d.
        MachineModel model = grid.GetMachineModel();
        MachineBlockData saved = model.GetBlockList().GetBlocks().Single(block => block.gridPosition == new Byte3(4, 0, 2));
        Assert.Equal(40u, saved.cubeType);
        Assert.Equal(6, saved.rotationIndex);
        Assert.Equal(3, saved.paintIndex);
        Assert.Equal(4, model.GetBlockList().GetBlocks().Count());

        Bounds bounds = new Bounds();
        // The enumerator is stepped to completion here without frames, so the callback has
        // delivered the bounds before the assertions.
        var routine = grid.BuildBoundsAsync(result => bounds = result);
        while (routine.MoveNext())
        {
        }
        // Unit box colliders at x 0 to 4, y 0 and z 0 to 2 give bounds from -0.5 to 4.5, -0.5 to
        // 0.5 and -0.5 to 2.5.
        Assert.Equal(new Vector3(-0.5f, -0.5f, -0.5f), bounds.min);
        Assert.Equal(new Vector3(4.5f, 0.5f, 2.5f), bounds.max);
    }

    [Fact]
    public void CollisionPairsSortCheaperMergesFirstAndLockedNodesLast()
    {
        // The context box is 10 on each side, so its diagonal is sqrt(300), the length that pair
        // costs are measured against.
        var context = new CollisionContext(new Bounds(Vector3.zero, new Vector3(10f, 10f, 10f)));
        var a = new CollisionNode(new Bounds(new Vector3(0f, 0f, 0f), Vector3.one), 1f, false);
        var near = new CollisionNode(new Bounds(new Vector3(1f, 0f, 0f), Vector3.one), 1f, false);
        var far = new CollisionNode(new Bounds(new Vector3(4f, 4f, 0f), Vector3.one), 1f, false);
        var locked = new CollisionNode(new Bounds(new Vector3(0f, 1f, 0f), Vector3.one), 1f, true);
        var pairs = new List<CollisionPair>
        {
            new CollisionPair(a, locked, context), new CollisionPair(a, far, context), new CollisionPair(a, near, context)
        };
        // Sorting puts the touching neighbour first and the distant node next; the locked node
        // comes last even though it is adjacent to a.
        pairs.Sort();

        Assert.Same(near, pairs[0].GetSecond());
        Assert.Same(far, pairs[1].GetSecond());
        Assert.Same(locked, pairs[2].GetSecond());
        // A 2x1x1 box that its two cubes fill: no waste, diagonal sqrt(6) of the context's sqrt(300).
        Assert.Equal(Math.Sqrt(6.0 / 300.0) * 10.0, pairs[0].GetCost(), 4);
        // FastPow is approximate: the exact cube root of 0.125 is 0.5, and any value from 0.48 to
        // 0.52 is accepted.
        Assert.InRange(CollisionPair.FastPow(0.125, 1.0 / 3.0), 0.48, 0.52);
    }

    [Fact]
    public void MirrorModeTogglesWithASoundAndTheLineMovesClampedToTheGrid()
    {
        var container = new ContextContainer(new ContextNotifier());
        var cursor = new SimulationCursorMode();
        container.Bind<ICursorMode>().AsSingle(cursor);
        container.Bind<CollisionGrid>().AsSingle<MachineBuilderDataStore>();
        // A grid width of 5 sets the range the mirror line may move in.
        container.Build<CollisionGrid>().SetSize(5, 5, 5);
        MirrorController mirror = container.Inject(new MirrorController());
        var enabled = new List<bool>();
        var lines = new List<string>();
        mirror.AddEnabledListener(enabled.Add);
        mirror.AddMirrorListener((line, side) => lines.Add(line + "/" + side));

        var toggle = new InputEditingData();
        toggle.data[(int)EditingInputAxis.MIRROR_MODE] = 1f;
        var right = new InputEditingData();
        right.data[(int)EditingInputAxis.MOVE_MIRROR_LINE] = 1f;
        var left = new InputEditingData();
        left.data[(int)EditingInputAxis.MOVE_MIRROR_LINE] = -1f;

        cursor.SwitchMode(CursorMode.Lock);
        mirror.HandleEditingInput(toggle);
        Assert.True(mirror.IsMirrorEnabled());
        // Both values arrive after the lock: false first, then true from the toggle.
        Assert.Equal(new[] { false, true }, enabled);
        Assert.Equal(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect), Fabric.EventManager.Instance.postedEvents.Last().name);

        // Width 5 allows offsets -4..4, in half cells.
        for (int i = 0; i < 6; i++)
            mirror.HandleEditingInput(right);
        mirror.HandleEditingInput(left);
        // Each pair reads as offset = line * 2 + side: 1, 2, 3, 4, then held at the limit of 4
        // twice, then back to 3 after the left move.
        Assert.Equal(new[] { "0/1", "1/0", "1/1", "2/0", "2/0", "2/0", "1/1" }, lines);
        // Moving the line posts the hover sound, where the toggle posted the select sound.
        Assert.Equal(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonHover), Fabric.EventManager.Instance.postedEvents.Last().name);

        // With the cursor free, the mirror reads as off and the toggle is ignored.
        cursor.SwitchMode(CursorMode.Default);
        mirror.HandleEditingInput(toggle);
        Assert.True(mirror.IsMirrorEnabled());
        Assert.Equal(new[] { false, true, false }, enabled);
        cursor.SwitchMode(CursorMode.Lock);
        mirror.HandleEditingInput(toggle);
        Assert.False(mirror.IsMirrorEnabled());
    }

    [Fact]
    public void TheRotationPacketRoundTripsInThreeBytes()
    {
        byte[] packet = new MachineRotationData(3, 90f, -45f).Serialize();
        var read = new MachineRotationData(packet);

        // Slot 3 and two angles pack into three bytes, so the angles come back only approximately
        // and 2 degrees either way are allowed.
        Assert.Equal(3, packet.Length);
        Assert.Equal(3, read.SlotIndex);
        Assert.InRange(read.RotationX, 88f, 92f);
        Assert.InRange(read.RotationY, -47f, -43f);
    }

    [Fact]
    public void TheSpeedometerHudIsBuiltOnlyForARigidbodyWithSpeedometerCubes()
    {
        var root = new ContextRoot();
        var factory = new GameObjectFactory(root);
        var prefab = new GameObject("hud");
        prefab.AddComponent<SpeedometerHud>().speedLabel = prefab.AddComponent<UILabel>();
        prefab.SetActive(false);
        // The prefab is registered under a looked-up resource name and starts inactive, so only
        // active built copies count as HUDs.
        Resources.Register(StringLookup.Get(1840111503), prefab);
        var ticker = new UnityTicker();
        Func<SpeedometerHud[]> huds = () => PlayerLoop.objects.Where(o => o.activeSelf)
            .Select(o => o.GetComponent<SpeedometerHud>()).Where(hud => hud != null).ToArray();

        var plain = new GameObject("plain").AddComponent<Rigidbody>();
        new SpeedometerHudFactory().AttachSpeedometer(plain, ticker, factory, new MatchStateTracker());
        // A rigidbody with no CubeSpeedometer child gets no HUD.
        Assert.Empty(huds());

        var body = new GameObject("machine").AddComponent<Rigidbody>();
        var cube = new GameObject("speedometer");
        cube.transform.SetParent(body.transform);
        cube.AddComponent<CubeSpeedometer>();
        new SpeedometerHudFactory().AttachSpeedometer(body, ticker, factory, new MatchStateTracker());
        // A velocity of (3, 4, 0) has a speed of 5, which the HUD shows as "5" after two frames.
        body.velocity = new Vector3(3f, 4f, 0f);
        PlayerLoop.Frames(2, Frame);

        Assert.Equal("5", huds().Single().speedLabel.text);
    }

    [Fact]
    public void TheSceneVisibilitySettingsAreHandedToTheManager()
    {
        var root = new ContextRoot();
        root.container.BindSelf<VisibleOnScreenManager>();
        var settings = new OptimizationsOnVisibilitySettings();
        var prefab = new GameObject("visibility");
        prefab.AddComponent<VisibleOnScreenData>().kinematicInfo = settings;

        // Building through the factory injects the VisibleOnScreenData, and its settings object
        // ends up on the manager bound in the container.
        new GameObjectFactory(root).Build(prefab);

        Assert.Same(settings, root.container.Build<VisibleOnScreenManager>().toggleOptimizationsSettings);
    }

    [Fact]
    public void CharacterInputReachesEveryHandler()
    {
        InputRelayBase relay = new CharacterInputRelay();
        var first = new List<InputCharacterData>();
        var second = new List<InputCharacterData>();
        relay.AddCharacterInputListener(first.Add);
        relay.AddCharacterInputListener(second.Add);
        var input = new InputCharacterData();

        relay.HandleCharacterInput(input);
        // Removing with second.Add works because delegates to the same method on the same target
        // compare equal, so the second input reaches only first.
        relay.RemoveCharacterInputListener(second.Add);
        relay.HandleCharacterInput(input);

        Assert.Equal(new[] { input, input }, first);
        Assert.Equal(new[] { input }, second);
    }
}
