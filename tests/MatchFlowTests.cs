/*
 * Tests the match flow's services, commands and engines without loading a scene. MatchContext
 * wires a Svelto ContextContainer with the match bindings and routes every MonoBehaviour it
 * creates through injection and the legacy engines root. Repeated Build calls return the shared
 * instance, which the tests rely on to read back state after a command or event. Commands are
 * built through the CommandBuilder, given data with Inject and then run with Execute. Field and
 * SetField reach private fields by reflection, either to wire views or to check results. Dispose
 * resets the fake PlayerIO server and switches the world back offline.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using Lobby;
using NetworkEvents;
using PlayerIOClient;
using Simulation;
using Simulation.Hardpoints;
using Simulation.SinglePlayer.AIState;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using UnityEngine;
using Xunit;

public class MatchFlowTests : SceneTest
{
    /// <summary>
    /// The parts of the match context the match flow uses, joined as MainSimulation joins them:
    /// scripts built through the factory are injected, components go to the legacy root.
    /// </summary>
    sealed class MatchContext : IUnityContextHierarchyChangedListener
    {
        /// <summary>
        /// The container is created with this notifier; tests call NotifyFrameworkInitialized on it
        /// when a service waits for framework start.
        /// </summary>
        public readonly ContextNotifier notifier = new ContextNotifier();
        public readonly ContextContainer container;
        /// <summary>
        /// Engines and IComponent objects meet here, so each test adds the engines it exercises
        /// together with the components they act on.
        /// </summary>
        public readonly Svelto.ES.Legacy.EnginesRoot engines = new Svelto.ES.Legacy.EnginesRoot();
        public readonly PlayerIdentityProvider identity = new PlayerIdentityProvider();

        public MatchContext()
        {
            container = new ContextContainer(notifier);
            // Local player 7 on team 0; the tests treat id 7 as the local player and call
            // SetLocalPlayer again to change the team.
            identity.SetLocalPlayer(7, 0);
            // Both factories take this context as their hierarchy listener, so behaviours they
            // create arrive in OnMonobehaviourAdded.
            container.Bind<IGameObjectFactory>().AsSingle(new Svelto.Context.GameObjectFactory(this));
            container.Bind<IMonoBehaviourFactory>().AsSingle(new MonoBehaviourFactory(this));
            container.Bind<ITransformController>().AsSingle<TransformController>();
            container.Bind<IGameSession>().AsSingle<GameSession>();
            container.Bind<CommandBuilder>().AsSingle<CommandFactory>();
            container.Bind<IPlayerIdentity>().AsSingle(identity);
            container.Bind<ITargetLookup>().AsSingle<TargetingService>();
            container.Bind<ITeamInfo>().AsSingle<TeamInfo>();
            container.Bind<ServiceFactoryHost>().AsSingle<SimulationServiceFactory>();
            container.Bind<IGameReset>().AsSingle<GameReset>();
            // BindSelf registers each concrete type under itself; a test that needs another
            // binding adds it to container before building.
            container.BindSelf<EventBus>();
            container.BindSelf<PlayerIdRegistry>();
            container.BindSelf<MachineStateRegistry>();
            container.BindSelf<TowerBuilder>();
            container.BindSelf<EntityLookup>();
            container.BindSelf<RigidbodyRegistry>();
            container.BindSelf<SessionState>();
            container.BindSelf<FusionTowerSlots>();
            container.BindSelf<TowerEffects>();
            container.BindSelf<TowerController>();
            container.BindSelf<FusionTowerEngine>();
            container.BindSelf<LobbyCountdown>();
            container.BindSelf<MatchStateTracker>();
            container.BindSelf<HardpointResources>();
            container.BindSelf<CommandService>();
            container.BindSelf<MatchManager>();
            container.BindSelf<GuiController>();
            container.BindSelf<HudController>();
            container.BindSelf<InputController>();
            container.BindSelf<GameEventRegistry>();
            container.BindSelf<ConnectionManager>();
            container.BindSelf<AIMindRegistry>();
        }

        public T Build<T>()
        {
            // Resolves through the container; with these single bindings every call for a type
            // yields the same object.
            return container.Build<T>();
        }

        public void OnMonobehaviourAdded(MonoBehaviour behaviour)
        {
            // Every added behaviour is injected. Only IComponent behaviours also reach the engines
            // root, so plain behaviours are invisible to engines.
            container.Inject(behaviour);
            if (behaviour is IComponent)
                engines.AddComponent((IComponent)behaviour);
        }

        public void OnMonobehaviourRemoved(MonoBehaviour behaviour)
        {
            // Removal only withdraws the component from the engines root; injection is never
            // undone.
            if (behaviour is IComponent)
                engines.RemoveComponent((IComponent)behaviour);
        }
    }

    /// <summary>
    /// Counts Reset calls so a test can see how many times a game reset reached registered
    /// components.
    /// </summary>
    sealed class Resettable : IResettable, IComponent
    {
        public int resets;

        public void Reset()
        {
            resets++;
        }
    }

    /// <summary>
    /// Minimal screen that always reports BattleStatsScreen, is active and interactable, and
    /// accepts Hide. Added as a component, it lets GuiController switch to that screen.
    /// </summary>
    sealed class StatsScreen : GuiScreenBase
    {
        public GuiScreens GetScreen() { return GuiScreens.BattleStatsScreen; }
        public TopBarStyle GetTopBarStyle() { return default(TopBarStyle); }
        public ShortCutMode GetShortCutMode() { return default(ShortCutMode); }
        public bool IsBackgroundEnabled() { return false; }
        public bool IsInteractable() { return true; }
        public MenuTransitionResult GetMenuState() { return default(MenuTransitionResult); }
        public bool Hide() { return true; }
        public void EnableBackground(bool enable) { }
        public bool IsActive() { return true; }
    }

    static object Field(object target, string name)
    {
        // The search walks from the runtime type up through its base types, because GetField with
        // NonPublic does not return private fields declared on a base class. The first match wins,
        // and a missing field throws MissingFieldException.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
                return field.GetValue(target);
        }
        throw new MissingFieldException(name);
    }

    static void SetField(object target, string name, object value)
    {
        // Same base-type walk as Field, but writes the first matching field and stops there.
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
            {
                field.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(name);
    }

    public override void Dispose()
    {
        // Resets the fake PlayerIO server, then puts the world back offline, so sign-ins and the
        // network world do not carry over into the next test.
        PlayerIOServer.Reset();
        IEnumeratorRun(new VisibilityUtility().SwitchWorld(false, false));
        base.Dispose();
    }

    static void IEnumeratorRun(System.Collections.IEnumerator routine)
    {
        // Drives a coroutine to completion synchronously and ignores what it yields.
        while (routine.MoveNext())
        {
        }
    }

    [Fact]
    public void FusionTowersSpawnFromTheDownloadedModelWithHealthColoursRegistrationsAndABase()
    {
        var match = new MatchContext();
        var engine = match.Build<FusionTowerEngine>();
        // The engine needs the factory before it spawns anything, since it builds the tower
        // objects through it.
        engine.SetGameObjectFactory(match.Build<IGameObjectFactory>());
        // Registered with the engines root so it sees the components of the towers it spawns.
        match.engines.AddEngine(engine);
        var spawned = new List<TowerStateEvent>();
        match.Build<EventBus>().AddTowerSpawnedListener(spawned.Add);
        // The server answers the model it holds: a core cube at (1,2,3) and one above it.
        PhotonServer.Handle(70, request =>
        {
            var response = new OperationResponse();
            response.Parameters[1] = new byte[] { 1, 2, 3, 1, 3, 3 };
            return response;
        });
        // Service requests go straight to the fake Photon server and answer synchronously, so the
        // whole spawn finishes inside Execute.
        ServiceRequestBase.sendOperation = (request, onResponse, onError) => onResponse(PhotonServer.Answer(request));

        var data = new FusionTowerSpawnData();
        data.towerTeams = new[] { 0, 1, -1 };
        data.towerPositions = new[] { new Vector3(0f, 0f, 50f), new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, -50f) };
        data.towerRotations = new[] { Quaternion.identity, Quaternion.identity, Quaternion.identity };
        // Team towers get baseHealth × maxHealthScale = 100 × 1.5 = 150. The neutral tower gets
        // 100 × 0.25 = 25 health but keeps the maximum of 150.
        data.baseHealth = 100;
        data.maxHealthScale = 1.5f;
        data.neutralHealthScale = 0.25f;
        match.Build<CommandBuilder>().Build<FusionTowerSpawnCommand>().Inject(data).Execute();

        Assert.Equal(3, spawned.Count);
        TowerBuildData top = spawned[0].tower;
        // The top tower, at z = 50, is named by the looked-up prefix followed by "top".
        Assert.Equal(StringLookup.Get(1840114834) + "top", top.root.name);
        Assert.True(top.root.activeSelf);
        Assert.Equal(2, top.cubes.Count);
        Assert.All(top.cubes, cube => Assert.Equal(150, cube.health));
        Assert.All(spawned[2].tower.cubes, cube => Assert.Equal(25, cube.health));
        Assert.Equal(150, spawned[2].tower.cubes[0].maxHealth);
        // Tower index 1 resolves through EntityLookup to the second spawned tower's root, and
        // exactly one target is counted under that index.
        Assert.Same(spawned[1].tower.root, match.Build<EntityLookup>().GetGameObject(TargetType.FusionTower, 1));
        Assert.Equal(1, match.Build<ITargetLookup>().GetTargetCount(TargetType.FusionTower, 1));
        Assert.Equal(new Vector3(0f, 0f, 50f), top.root.transform.position);
        // The team 0 tower is coloured blue and the team 1 tower red.
        Assert.Equal(Color.blue, top.root.GetComponentInChildren<Renderer>().material.color);
        Assert.Equal(Color.red, spawned[1].tower.root.GetComponentInChildren<Renderer>().material.color);

        // The engine put a base under each tower, on its centre cube.
        Transform centre = top.root.GetComponentInChildren<CubeCentrePosition>().transform;
        Transform towerBase = null;
        // Only direct children of the tower root are searched for the base, by its looked-up name.
        foreach (Transform child in top.root.transform)
            if (child.name == StringLookup.Get(1839989283))
                towerBase = child;
        Assert.NotNull(towerBase);
        Assert.Equal(centre.position, towerBase.position);
    }

    [Fact]
    public void TowerEngineTellsTheControllerWhichSideGainedOrLostTowers()
    {
        var match = new MatchContext();
        // Building the engine is enough to hook it to the event bus; its instance is not used
        // again.
        match.Build<FusionTowerEngine>();
        var events = match.Build<EventBus>();
        var targets = match.Build<ITargetLookup>();
        var controller = match.Build<TowerController>();
        // Players 7 and 8 are registered and spawned on teams 0 and 1, so the controller can tell
        // which side each tower event concerns.
        targets.RegisterTarget(TargetType.Player, 7, 0);
        targets.RegisterTarget(TargetType.Player, 8, 1);
        events.RaisePlayerSpawned(new PlayerSpawnInfo { playerId = 7, teamId = 0 });
        events.RaisePlayerSpawned(new PlayerSpawnInfo { playerId = 8, teamId = 1 });
        // Towers 0, 1 and 2 start with teams 0, 1 and -1; the third is neutral.
        targets.RegisterTarget(TargetType.FusionTower, 0, 0);
        targets.RegisterTarget(TargetType.FusionTower, 1, 1);
        targets.RegisterTarget(TargetType.FusionTower, 2, -1);
        // The second argument is a player id, here 7 for the local side or 8 for the enemy.
        Action<int, int> destroy = (tower, owner) => events.PublishTowerDestroyed(new TowerStateEvent(tower, owner, false, TargetType.FusionTower, null, null));

        // Player 7 taking tower 0 leaves _towerCount at 1 with the count-gained flag set.
        destroy(0, 7);
        Assert.Equal(1, Field(controller, "_towerCount"));
        Assert.Equal(true, Field(controller, "_towerCountGained"));

        // The neutral tower goes to the enemy: only the level tells of the enemy's gain.
        targets.RegisterTarget(TargetType.FusionTower, 2, 1);
        // The tower is re-registered under its new team before each event is published.
        destroy(2, 8);
        Assert.Equal(1, Field(controller, "_towerLevel"));
        Assert.Equal(true, Field(controller, "_towerLevelGained"));
        Assert.Equal(1, ((Dictionary<int, int>)Field(controller, "_towerOwnerTeams"))[2]);

        targets.RegisterTarget(TargetType.FusionTower, 1, 0);
        // Taking tower 1 from the enemy raises both the count and the level to 2.
        destroy(1, 7);
        Assert.Equal(2, Field(controller, "_towerCount"));
        Assert.Equal(2, Field(controller, "_towerLevel"));

        // A loss passes the count that was just lost.
        targets.RegisterTarget(TargetType.FusionTower, 0, 1);
        destroy(0, 8);
        // The count still reads 2 after the enemy takes tower 0, and both gain flags are now
        // false.
        Assert.Equal(2, Field(controller, "_towerCount"));
        Assert.Equal(false, Field(controller, "_towerCountGained"));
        Assert.Equal(false, Field(controller, "_towerLevelGained"));

        // Events of other target types leave the controller alone.
        events.PublishTowerDestroyed(new TowerStateEvent(0, 7, false, TargetType.TeamBase, null, null));
        Assert.Equal(false, Field(controller, "_towerCountGained"));
    }

    [Fact]
    public void TeamBasesArePlacedRegisteredColouredAndPublished()
    {
        var match = new MatchContext();
        var published = new List<TowerStateEvent>();
        match.Build<EventBus>().AddTowerSpawnedListener(published.Add);
        var setup = new TeamBaseSetupData();
        setup.positions = new[] { new Vector3(10f, 0f, 5f), new Vector3(-10f, 0f, 5f) };
        setup.rotations = new[] { Quaternion.identity, Quaternion.identity };
        // A team id of 1, with beam emitters requested on the bases.
        setup.teamId = 1;
        setup.attachBeamEmitters = true;

        // The command places, registers and publishes one base per position, in the order given.
        match.Build<CommandBuilder>().Build<SpawnTeamBasesCommand>().Inject(setup).Execute();

        Assert.Equal(2, published.Count);
        TowerBuildData mine = published[0].tower;
        Assert.Equal(TargetType.TeamBase, published[1].targetType);
        Assert.True(mine.root.activeSelf);
        // The first base's first cube reports tom 1, the team id from the setup.
        Assert.Equal(1, mine.cubes[0].tom);
        // Each base sits 2.4 below its given position: y goes from 0 to -2.4 while x and z are
        // kept.
        Assert.Equal(new Vector3(10f, -2.4f, 5f), mine.root.transform.position);
        // The second base is registered in EntityLookup and the target lookup under team id 1.
        Assert.Same(published[1].tower.root, match.Build<EntityLookup>().GetGameObject(TargetType.TeamBase, 1));
        Assert.True(match.Build<ITargetLookup>().IsTeamBase(1));
        Assert.Equal(Color.blue, mine.root.GetComponentInChildren<Renderer>().material.color);
        Assert.Equal(Color.red, published[1].tower.root.GetComponentInChildren<Renderer>().material.color);
        Transform core = mine.root.GetComponentInChildren<CubeInstance>().transform;
        // The first child of the core cube carries the looked-up name.
        Assert.Equal(StringLookup.Get(1840112083), core.GetChild(0).name);
    }

    [Fact]
    public void DamageToABasePlaysTheUnderAttackAlertAtMostEveryTenSeconds()
    {
        var match = new MatchContext();
        match.Build<TeamBaseAudioAlerts>();
        // The alerts only start listening once the framework is reported initialized.
        match.notifier.NotifyFrameworkInitialized();
        match.Build<ITargetLookup>().RegisterTarget(TargetType.TeamBase, 1, 1);
        var events = match.Build<GameEventRegistry>();
        var posted = Fabric.EventManager.Instance.postedEvents;
        // Events posted while the context was being set up are dropped, so only the alerts are
        // counted.
        posted.Clear();

        // At 50 frames a second, as the match test's shot timing uses, the first damage comes at
        // 10.2 s. Damage to 1, the registered base, plays the alert; damage to 5, which is no
        // base, does not. At 15.2 s the alert is within ten seconds of the last one and stays
        // silent. At 20.4 s it plays again, giving two alerts.
        PlayerLoop.Frames(510, Frame);
        events.NotifyItemsDamaged(7, 1, new FasterList<EquipmentItem>());
        events.NotifyItemsDamaged(7, 5, new FasterList<EquipmentItem>());
        PlayerLoop.Frames(250, Frame);
        events.NotifyItemsDamaged(7, 1, new FasterList<EquipmentItem>());
        PlayerLoop.Frames(260, Frame);
        events.NotifyItemsDamaged(7, 1, new FasterList<EquipmentItem>());

        Assert.Equal(2, posted.Count);
        Assert.Equal(AudioFabricEvent.Name(AudioFabricGameEvents.TeamBaseUnderAttack), posted[0].name);
    }

    [Fact]
    public void MatchStartResetsThenPreparesTheLocalPlayerAndResumes()
    {
        var match = new MatchContext();
        // TimeScaleController is bound here so the startup can resume time; timeScale starts at 0,
        // which makes the resume visible.
        match.container.Bind<InteractionBlocker>().AsSingle<TimeScaleController>();
        Time.timeScale = 0f;
        IGameReset gameReset = match.Build<IGameReset>();
        // The reset engine reaches resettable components only through the engines root, so it is
        // added there alongside the counter.
        match.engines.AddEngine(gameReset);
        var resettable = new Resettable();
        match.engines.AddComponent(resettable);

        match.Build<CommandBuilder>().Build<MatchStartupCommand>().Execute();

        Assert.Equal(1, resettable.resets);
        // Startup registers local player 7 as a valid target.
        Assert.True(match.Build<SessionState>().IsTargetValid(TargetType.Player, 7));
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MatchResetAppliesSettingsFinishesTheCountdownOnceAndClearsTheMatchState()
    {
        var match = new MatchContext();
        IGameReset gameReset = match.Build<IGameReset>();
        match.engines.AddEngine(gameReset);
        var resettable = new Resettable();
        match.engines.AddComponent(resettable);
        int filled = 0;
        // Counts how often the countdown reports it is filled.
        match.Build<LobbyCountdown>().onFilledCounter += () => filled++;
        // A non-null state makes its clearing by the reset visible.
        GameDataStore.matchState = new MatchState();
        var data = new ResetMatchData();
        data.matchSettings = new GameModeSettings();

        CommandBuilder commands = match.Build<CommandBuilder>();
        commands.Build<ResetMatchCommand>().Inject(data).Execute();
        // A second reset runs. The components are reset again, giving a count of 2, but the
        // countdown fills only once.
        commands.Build<ResetMatchCommand>().Inject(data).Execute();

        Assert.Same(data.matchSettings, Field(match.Build<MatchManager>(), "_settings"));
        Assert.Equal(2, resettable.resets);
        Assert.True(match.Build<LobbyCountdown>().IsDone());
        Assert.Equal(1, filled);
        Assert.Null(GameDataStore.matchState);
    }

    [Fact]
    public void LobbyCountdownCountsDownInRealTimeWhileTheGameIsSlowed()
    {
        // The world switch is run with its second flag set, the opposite of what Dispose runs.
        IEnumeratorRun(new VisibilityUtility().SwitchWorld(false, true));
        var match = new MatchContext();
        var countdown = match.Build<LobbyCountdown>();
        var ticker = new SimulationTicker();
        ticker.Add(countdown);
        var view = new GameObject("start").AddComponent<LobbyGameStartView>();
        var label = new GameObject("timer").AddComponent<UILabel>();
        // The view's private timerLabel is set by reflection, so the countdown's text can be read
        // from it.
        SetField(view, "timerLabel", label);
        countdown.SetView(view);
        countdown.StartCountdown(3f);
        // The countdown runs on real time. After 60 frames (1.2 s) 1.8 of its 3 s remain and "2"
        // is shown, while game time at a scale of 0.1 would have advanced only 0.12 s. After 260
        // frames (5.2 s) it shows "0" but stays unfinished until Dismiss.
        Time.timeScale = 0.1f;

        PlayerLoop.Frames(60, Frame);
        Assert.Equal("2", label.text);
        PlayerLoop.Frames(200, Frame);
        Assert.Equal("0", label.text);
        Assert.False(countdown.IsDone());

        countdown.Dismiss();
        Assert.False(view.gameObject.activeSelf);
        Assert.True(countdown.IsDone());
    }

    [Fact]
    public void InGameStateIsNamedByGameAndPlayerListsAlliesAndAdvancesOnEachSpawn()
    {
        var match = new MatchContext();
        ((GameSession)match.Build<IGameSession>()).SetGameGuid("game-42");
        // InGameState is bound only in this test, after the game guid is set.
        match.container.BindSelf<InGameState>();
        var targets = match.Build<ITargetLookup>();
        targets.RegisterTarget(TargetType.Player, 9, 0);
        targets.RegisterTarget(TargetType.Player, 8, 1);

        var state = match.Build<InGameState>();
        match.Build<EventBus>().RaisePlayerSpawned(new PlayerSpawnInfo { playerId = 9, teamId = 0, PlayerName = "ally" });
        match.Build<EventBus>().RaisePlayerSpawned(new PlayerSpawnInfo { playerId = 8, teamId = 1, PlayerName = "enemy" });

        // The state id is the game guid, a looked-up separator and the local player id 7.
        Assert.Equal("game-42" + StringLookup.Get(1840053027) + "7", state.stateId);
        Assert.False(state.isFinished);
        // Only player 9, on the local team 0, is listed by name; one step is added for each spawn,
        // both players included.
        Assert.Equal(new[] { "ally" }, state.playerNames);
        Assert.Equal(2, state.steps.Count);
    }

    [Fact]
    public void BattleStatsShowTheStatsScreenWithTheHudSetAndInputOff()
    {
        var match = new MatchContext();
        // GuiController is added as an engine so it receives the StatsScreen component and can
        // switch to it.
        match.engines.AddEngine(match.Build<GuiController>());
        match.engines.AddComponent(new StatsScreen());

        match.Build<CommandBuilder>().Build<ShowBattleStatsCommand>().Execute();

        Assert.Equal(GuiScreens.BattleStatsScreen, match.Build<GuiController>().GetActiveScreen());
        // Showing battle stats sets the HUD state to true and turns input off.
        Assert.Equal(true, Field(match.Build<HudController>(), "_hudState"));
        Assert.Equal(false, Field(match.Build<InputController>(), "_inputEnabled"));
    }

    [Fact]
    public void SpawnPointAndGameGuidRequestsCarryTheSignedInUser()
    {
        var match = new MatchContext();
        var sent = new ServerEvents();
        // The Photon sender is bound so the commands' events reach the fake server, where sent
        // records them.
        match.container.Bind<NetworkEventSender>().AsSingle<PhotonNetworkEventSender>();
        ((GameSession)match.Build<IGameSession>()).SetGameGuid("game-42");
        PlayerIOServer.Authenticator = (connection, arguments) => arguments["username"];
        // The requests take the username from this sign-in, so both payloads carry "pilot".
        AppContext.GetInstance().SimpleConnect("pilot", "secret", client => { }, error => { });
        PlayerLoop.Frame(Frame);

        CommandBuilder commands = match.Build<CommandBuilder>();
        commands.Build<RequestSpawnPointCommand>().Execute();
        commands.Build<ValidateGameGuidCommand>().Execute();

        Assert.Equal(new[] { NetworkEvent.RequestSpawnPoint, NetworkEvent.ValidateGameGuid }, sent.events);
        // The payloads must match the serialized spawn request and the game-guid data for "pilot".
        Assert.Equal(new SpawnRequestData("pilot").Serialize(), sent.data[0]);
        Assert.Equal(new GameGuidData("game-42", "pilot").Serialize(), sent.data[1]);
    }

    [Fact]
    public void StructureCommandSpawnsOneInfiniteResourceForTheCreatorOnMyTeam()
    {
        var match = new MatchContext();
        // The local player moves to team 1, the team the new resource is given.
        match.identity.SetLocalPlayer(7, 1);

        // Player 5 is the creator; one infinite-ammo resource is expected for it on the local
        // team.
        match.Build<CommandBuilder>().Build<PlaceStructureCommand>().Inject(new AddResourceEventData(5)).Execute();

        var resource = Assert.Single((List<ResourceData>)Field(match.Build<HardpointResources>(), "_resources"));
        Assert.Equal(5, resource.creator);
        Assert.Equal(1, resource.team);
        Assert.Equal(1u, resource.count);
        Assert.Equal(AmmoType.Infinite, resource.ammo);
    }

    [Fact]
    public void DispatchCommandKillsTheNamedVoyage()
    {
        var match = new MatchContext();
        var data = new CommandData();
        data.ID = 4;

        // The command's ID, 4, is added to CommandService's private killed-voyage set.
        match.Build<CommandBuilder>().Build<DispatchCommand>().Inject(data).Execute();

        Assert.Contains(4, (HashSet<int>)Field(match.Build<CommandService>(), "_killedVoyages"));
    }

    [Fact]
    public void LobbyListSortsPlayersByTeamFiltersOthersNamesAndColoursByPresence()
    {
        var match = new MatchContext();
        var view = new GameObject("lobby").AddComponent<LobbyPlayerListViewSimulationPit>();
        var mine = new GameObject("mine").AddComponent<LobbyTeamList>();
        var enemies = new GameObject("enemies").AddComponent<LobbyTeamList>();
        SetField(view, "myTeam", mine);
        SetField(view, "enemyTeam", enemies);
        // Sets the word list of the view's profanity filter to the single entry "bad".
        SetField(Field(view, "profanityFilter"), "words", new[] { "bad" });
        SetField(view, "mePresentColour", Color.white);
        SetField(view, "teamPresentColour", Color.green);
        SetField(view, "enemyAbsentColour", Color.red);
        // The view is passed through OnMonobehaviourAdded, as the factories would pass it, so its
        // dependencies are injected.
        match.OnMonobehaviourAdded(view);
        // Only players 7 and 9 spawn. Player 8 never does, which gives the enemy the absent
        // colour.
        match.Build<EventBus>().RaisePlayerSpawned(new PlayerSpawnInfo { playerId = 7, PlayerName = "me" });
        match.Build<EventBus>().RaisePlayerSpawned(new PlayerSpawnInfo { playerId = 9, PlayerName = "ally" });

        // Players on team 0 go to the local list, the others to the enemy list. The local name
        // "badme" is shown unchanged, while another player's "Badger" becomes "***ger", so the
        // filter matches without regard to case.
        view.AddPlayer(new ConfigEntry { id = 7, team = 0, name = "badme" }, 0, 2);
        view.AddPlayer(new ConfigEntry { id = 9, team = 0, name = "Badger" }, 1, 2);
        view.AddPlayer(new ConfigEntry { id = 8, team = 1, name = "rival" }, 0, 1);

        UILabel[] myLabels = mine.GetComponentsInChildren<UILabel>();
        Assert.Equal(new[] { "badme", "***ger" }, Array.ConvertAll(myLabels, label => label.text));
        Assert.Equal(Color.white, myLabels[0].color);
        Assert.Equal(Color.green, myLabels[1].color);
        UILabel rival = Assert.Single(enemies.GetComponentsInChildren<UILabel>());
        Assert.Equal("rival", rival.text);
        Assert.Equal(Color.red, rival.color);
    }

    [Fact]
    public void AvailabilityGatesLetEveryModeIn()
    {
        var match = new MatchContext();

        // Both the availability and its gate report Enabled without any setup.
        Assert.Equal(GameModeAvailabilityState.Enabled, match.Build<GameModeAvailability>().GetAvailability());
        Assert.Equal(GameModeAvailabilityState.Enabled, match.Build<GameModeAvailabilityGate>().GetAvailability());
    }

    /// <summary>
    /// A bot of the given index at an entry node, and its machine registered under the index.
    /// </summary>
    static AIMind StartBot(MatchContext match, int index, float lifeTime, out GameObject machine)
    {
        var bot = new GameObject("bot");
        machine = new GameObject("machine");
        // The machine is a child of the bot, so the AIMind can move the bot while the lookup finds
        // the machine.
        machine.transform.parent = bot.transform;
        match.Build<EntityLookup>().RegisterRoot(TargetType.Player, index, machine);
        var data = new Common.SingletonData.AIMindData { maxSpeed = 5f };
        var entries = new FasterList<Transform>();
        entries.Add(new GameObject("entry").transform);
        AIMind mind = match.Build<AIMindRegistry>().CreateAIMind(bot, entries, data, lifeTime, 100f, 0.1f);
        // The index is set on the mind as well as used to register the machine.
        mind.aiIndex = index;
        match.Build<AIMindRegistry>().AddAIMind(mind);
        return mind;
    }

    [Fact]
    public void AIBotsDriveToFreePathNodesAndAreRemovedTheFrameAfterTheyDie()
    {
        // Servers.Start runs before the context is built, since bots depend on the servers.
        Servers.Start();
        var match = new MatchContext();
        var registry = match.Build<AIMindRegistry>();
        var path = new GameObject("path").AddComponent<PathController>();
        var node = new GameObject("node").AddComponent<PathNode>();
        node.transform.parent = path.transform;
        // The only path node lies 10 units ahead along z.
        node.transform.position = new Vector3(0f, 0f, 10f);
        registry.AddPathController(path);
        GameObject machine;
        AIMind mind = StartBot(match, 3, 100f, out machine);

        // After 10 frames the bot has picked the node and moved about maxSpeed × 10 × 0.02 = 5 ×
        // 0.2 = 1 unit toward it.
        PlayerLoop.Frames(10, Frame);
        Assert.Same(node, mind.nextPathNode);
        Assert.InRange(mind.transform.position.z, 0.9f, 1.1f);
        // The only node is already taken, so no free node remains to pick.
        Assert.Null(registry.PickRandomPathNode(false));

        match.Build<ITargetLookup>().RegisterTarget(TargetType.Player, 3, 0);
        // The kill is registered first so player 3 counts as a target. The mind is still there in
        // the same frame and is gone, with its machine destroyed, two frames later.
        match.Build<GameEventRegistry>().NotifyObjectKilled(3, 7);
        Assert.Equal(1, registry.GetAIMindCount());
        PlayerLoop.Frames(2, Frame);
        Assert.Equal(0, registry.GetAIMindCount());
        // Unity's overloaded == reports destroyed objects as null, so this checks that the machine
        // was destroyed.
        Assert.True(machine == null);
    }

    [Fact]
    public void BotsAreReleasedAfterTheirLifetimeAndTheirSlotIsReportedFree()
    {
        Servers.Start();
        var freed = new List<string>();
        // Operation 21 records the player named in parameter 42, and whether parameter 43 marked a
        // disconnect or a release.
        Servers.Handle(21, request =>
        {
            freed.Add(request[42] + ((bool)request[43] ? " disconnected" : " released"));
            return new Dictionary<byte, object>();
        });
        var match = new MatchContext();
        // The connection manager is started and the scene reported ready, so reported player 4
        // gets a slot in GameDataStore.Players.
        ConnectionTests.StartConnectionManager(match.container);
        match.Build<SceneEvents>().NotifySceneReady(5);
        ConnectionTests.ReportPlayer(4);
        Servers.Run(3);
        int slot = GameDataStore.Players[4].id;
        GameObject machine;
        // The bot takes player 4's slot with a lifetime of 0.5.
        StartBot(match, slot, 0.5f, out machine);

        // The bot is still present after 20 server runs and gone after 10 more. Its machine is
        // destroyed and its slot becomes a valid player target again.
        Servers.Run(20);
        Assert.Equal(1, match.Build<AIMindRegistry>().GetAIMindCount());
        Servers.Run(10);
        Assert.Equal(0, match.Build<AIMindRegistry>().GetAIMindCount());
        Assert.True(machine == null);
        Assert.True(match.Build<SessionState>().IsTargetValid(TargetType.Player, slot));
        // Only one report reaches the server: player 4's slot released, not disconnected.
        Assert.Equal(new[] { "pilot4 released" }, freed);
    }
}
