/*
 * Builds the simulation's dependency container, ticker and two entity-engine roots, wires the
 * engines and observers together, and routes MonoBehaviours from the scene hierarchy into
 * injection and the engines. The constructor runs a fixed chain of setup steps, and most steps
 * rely on objects made by the steps before them. Each step ends in an abstract hook that a derived
 * class fills in for its own context. After construction, the Unity context calls back through
 * ICompositionRoot: first to hand over existing MonoBehaviours, then to signal initialization, and
 * finally destruction.
 */
using System;
using Simulation;
using UnityEngine;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker;
using Svelto.Factories;
using Svelto.ServiceLayer;

/// <summary>
/// Serves as the composition root and as the entity-system context. Every MonoBehaviour and
/// IComponent that enters or leaves the context hierarchy goes through this class. A derived class
/// supplies Init and the six ForContext hooks, and each hook runs right after the matching base
/// step.
/// </summary>
public abstract class MainSimulation: ICompositionRoot
                                    , IUnityContextHierarchyChangedListener 
                                    , IEntitySystemContext
{
    /// <summary>
    /// The steps run in dependency order. SetUpContainer creates the container and the ticker that
    /// SetupTickables uses. BindTypes creates _nodeEnginesRoot. SetUpEntitySystemLegacy creates
    /// enginesRoot, which SetUpEntitySystem needs when it adds MachineHealthEngine as a component.
    /// Moving any step earlier would leave these members null when they are read.
    /// </summary>
    protected MainSimulation()
    {
        // Forces a full collection and then blocks until pending finalizers have run, so this
        // finishes before any container, ticker or engine of this root exists.
        GC.Collect();
        GC.WaitForPendingFinalizers();

        // Init is abstract, so a derived override runs here before the derived constructor body
        // does. At this point container, _gameObjectFactory and _tickEngine are still null. Only
        // _contextNotifier exists, because it is set by a field initializer.
        InitBase();
        Init();

        SetUpContainer();
        SetupTickables();
        SetUpEntitySystemLegacy();
        SetUpEntitySystem();
        BuildClasses();
        SetUpCommands();
    }

    /// <summary>
    /// Set by a field initializer, so it exists before any constructor step. It is passed to
    /// ContextContainer, collects the initialization and destruction listeners registered in
    /// SetUpEntitySystem and BuildClasses, and notifies them from OnContextInitialized and
    /// OnContextDestroyed.
    /// </summary>
    protected IContextNotifer  _contextNotifier = new SimulationContextNotifier();
    /// <summary>
    /// Created in SetUpContainer, bound into the container, handed to FusionTowerEngine and
    /// ErrorWindow, and used by BuildGameObjects.
    /// </summary>
    protected Svelto.Factories.IGameObjectFactory _gameObjectFactory;
    /// <summary>
    /// Created in SetUpContainer before BindTypes, because BindTypes both binds it and adds the
    /// node engines root to it. Every object added to it from then on is ticked by it.
    /// </summary>
    protected Svelto.Ticker.ITicker               _tickEngine;

    /// <summary>
    /// Wraps the Svelto.ES.EnginesRoot that BindTypes adds to the ticker. Most engines in
    /// SetUpEntitySystem are registered here, while the legacy root in enginesRoot holds the other
    /// set.
    /// </summary>
    protected Svelto.ES.UnityEnginesRoot _nodeEnginesRoot;

    /// <summary>
    /// Assigned in SetUpEntitySystemLegacy, added as an engine to the legacy root, and given the
    /// command handlers at the end of that method.
    /// </summary>
    internal GuiController GuiController;

    /// <summary>
    /// Kept in a field after BuildClasses builds it and registers it for destruction notification.
    /// </summary>
    SceneTransition    _sceneTransition;
    /// <summary>
    /// Kept in a field after BuildClasses registers it for both initialization and destruction
    /// notification.
    /// </summary>
    SceneLoader        _sceneLoader;
    /// <summary>
    /// Built in SetUpEntitySystemLegacy. Unlike the other engines of that method, it goes to
    /// _nodeEnginesRoot.
    /// </summary>
    NetworkInputEngine _networkInputEngine;
    /// <summary>
    /// This and the next two settings objects are created in BindTypes and kept as fields as well
    /// as bound. SetUpEntitySystem hands them straight to ModuleSettingsReader, FiringObserver and
    /// TeleportSettingsReader.
    /// </summary>
    ModuleSettings     _moduleSettings;
    FiringState        _firingState;
    TeleportSettings   _teleportSettings;

    #region ICompositionRoot, Root of the composition of the Context
    /// <summary>
    /// Runs after the constructor, so the container and both engine roots already exist. Passing
    /// true also includes MonoBehaviours on inactive objects. Entries that come back null are
    /// skipped, and every other one goes through OnMonobehaviourAdded.
    /// </summary>
    void ICompositionRoot.OnContextCreated(UnityContext contextHolder)
    {
        Transform applicationRoot = contextHolder.transform;

        foreach (var comp in applicationRoot.GetComponentsInChildren<MonoBehaviour>(true))
            if (comp != null)
                (this as IUnityContextHierarchyChangedListener).OnMonobehaviourAdded(comp);
    }

    /// <summary>
    /// ErrorWindow receives the factory first. NotifyFrameworkInitialized then reaches the
    /// listeners registered during construction, such as _sceneLoader. Only after that does
    /// BuildGameObjects run.
    /// </summary>
    void ICompositionRoot.OnContextInitialized()
    {
        ErrorWindow.Init(_gameObjectFactory);
        _contextNotifier.NotifyFrameworkInitialized();
        BuildGameObjects();
        Cursor.lockState = CursorLockMode.None;
        Cursor.lockState = CursorLockMode.Locked;
    }

    /// <summary>
    /// Reaches every object registered with AddFrameworkDestructionListener, which includes the
    /// weapon, module and health engines, _sceneTransition and _sceneLoader.
    /// </summary>
    void ICompositionRoot.OnContextDestroyed()
    {
        _contextNotifier.NotifyFrameworkDeinitialized();
    }

    /// <summary>
    /// Injection runs before the engines root sees the component, so the engines that receive it
    /// find its dependencies already filled.
    /// </summary>
    void IEntitySystemContext.AddComponent(IComponent target)
    {
        container.Inject(target);
        enginesRoot.AddComponent(target);
    }

    /// <summary>
    /// Only removes the component from the legacy engines root. Nothing done by the earlier
    /// injection is undone.
    /// </summary>
    void IEntitySystemContext     .RemoveComponent   (IComponent target)
    {
        enginesRoot.RemoveComponent(target);
    }

    /// <summary>
    /// Each MonoBehaviour is injected exactly once. IComponents are injected inside AddComponent,
    /// and all others are injected directly.
    /// </summary>
    void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded     (MonoBehaviour mb)
    {
        if (mb is IComponent)
            ((IEntitySystemContext) this).AddComponent(mb as IComponent);
        else
            //All monobehaviours but IComponents are treated and injected here
            container.Inject(mb);
    }

    /// <summary>
    /// Non-IComponent MonoBehaviours are ignored on removal, because they were only injected and
    /// never registered with an engines root.
    /// </summary>
    void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved   (MonoBehaviour mb)
    {
        if (mb is IComponent)
            ((IEntitySystemContext) this).RemoveComponent(mb as IComponent);
    }
    #endregion

    /// <summary>
    /// Assigned once in SetUpContainer. It is null during Init and readable by any caller
    /// afterwards.
    /// </summary>
    public IContainer container { get; private set; }
    /// <summary>
    /// The legacy engines root, assigned in SetUpEntitySystemLegacy. It is null until then,
    /// including inside SetupTickables and the container hooks.
    /// </summary>
    protected Svelto.ES.Legacy.IEnginesRoot enginesRoot { get; private set; }

    /// <summary>
    /// Virtual, so a derived context can build something else. It is called from
    /// OnContextInitialized after listeners have been told the framework is initialized.
    /// </summary>
    public virtual void BuildGameObjects()
    {
        _gameObjectFactory.Build(StringLookup.Get(1840015257));
    }

    #region init
    protected void InitBase()
    {
    }

    void SetUpCommands()
    {
    }

    /// <summary>
    /// Bindings come first, and the context hooks run after them, so a derived class can rely on
    /// every base binding. The base network bindings come before the derived network hook for the
    /// same reason.
    /// </summary>
    void SetUpContainer()
    {
        // Receives the notifier, which is why _contextNotifier has to exist before this line.
        container = new ContextContainer(_contextNotifier);

        // Takes this root, which is the IEntitySystemContext it also gets bound as in BindTypes.
        _gameObjectFactory = new Svelto.Context.GameObjectFactory(this);
        _tickEngine        = new SimulationTicker();

        BindTypes();
        SetUpContainerForContext();
        SetupNetworkContainer();
        SetupNetworkContainerForContext();
    }

    /// <summary>
    /// Bind&lt;I&gt;().AsSingle&lt;T&gt;() maps an interface or base type to an implementation
    /// type. AsSingle(instance) binds an object that already exists. BindSelf binds a type under
    /// its own name. A binding must be registered before any container.Build in this method asks
    /// for it.
    /// </summary>
    void BindTypes()
    {
        // Receives this root directly, just as the game object factory does.
        container.Bind<IMonoBehaviourFactory>().AsSingle<MonoBehaviourFactory>(new MonoBehaviourFactory(this));
        container.Bind<IGameObjectFactory>() .AsSingle(_gameObjectFactory);

        container.Bind<IEntitySystemContext>().AsSingle(this);
        container.Bind<ITicker>().AsSingle(_tickEngine);
        container.Bind<ICubeCatalog>().AsSingle<CubeCatalog>();
        container.Bind<CollisionGrid>().AsSingle<MachineBuilderDataStore>();
        container.Bind<ICubeFactory>().AsSingle<CubeFactory>();
        container.Bind<ICursorMode>().AsSingle<SimulationCursorMode>();
        container.Bind<CommandBuilder>().AsSingle<Svelto.IoC.CommandFactory>();
        container.Bind<IDispatchWorldSwitching>().AsSingle<VisibilityUtility>();
        container.Bind<IPlayerLevel>().AsSingle<PlayerLevel>();
        container.Bind<ILeagueChangeNotifier>().AsSingle<LeagueChangeNotifier>();
        container.Bind<IPlayerLevelData>().AsSingle<PlayerLevelData>();
        container.Bind<ITierData>().AsSingle<TierData>();
        container.Bind<ITeleportCooldownController>().AsSingle<TeleportCooldownController>();
        container.Bind<IMachineTeleportAudio>().AsSingle<MachineTeleportAudioFabric>();
        container.Bind<InteractionBlocker>().AsSingle<TimeScaleController>();
        container.Bind<ITotalRPEarned>().AsSingle<TotalRPEarned>();
        container.Bind<IPlayerLevelAdvancementController>().AsSingle<PlayerLevelAdvancementController>();
        container.Bind<ServiceFactoryHost>().AsSingle<SimulationServiceFactory>();
        // Builds the ServiceFactoryHost bound on the line above and binds that same object as the
        // IServiceRequestFactory. Both names therefore lead to one SimulationServiceFactory
        // instance, which SetUpEntitySystemLegacy later passes to ServiceRequestEngine.
        container.Bind<IServiceRequestFactory>().AsSingle(container.Build<ServiceFactoryHost>());
        container.Bind<IMachineStats>().AsSingle<MachineStats>();
        container.Bind<IHealthStatus>().AsSingle<HealthStatus>();
        container.Bind<IWeaponOrderProvider>().AsSingle<WeaponOrderProvider>();
        container.Bind<ISpawnPointProvider>().AsSingle<SpawnPointProvider>();
        container.Bind<IBattleModeInfo>().AsSingle<BattleModeInfo>();
        container.Bind<IMachineMapProvider>().AsSingle<MachineMapProvider>();
        container.Bind<IPlayerNames>().AsSingle<PlayerNames>();
        container.Bind<IMapMode>().AsSingle<MapModeComponent>();
        container.Bind<IGameModeSettings>().AsSingle<GameModeSettings>();
        container.Bind<IBattleStatsMode>().AsSingle<BattleStatsModeComponent>();
        container.Bind<IMinimapPresenter>().AsSingle<MinimapPresenter>();

        container.BindSelf<SimulationSettings>();
        container.BindSelf<MachineRootRegistry>();
        container.BindSelf<PlayerMachinesContainer>();
        container.BindSelf<CubeCatalog>();
        container.BindSelf<SimulationClock>();
        container.BindSelf<SceneEvents>();
        container.BindSelf<WorldSwitchingListener>();
        container.BindSelf<MachinePreloader>();
        container.BindSelf<ConnectionStatus>();
        container.BindSelf<GameEventRegistry>();
        container.BindSelf<CubeColourProvider>();
        container.BindSelf<RespawnTimer>();
        container.BindSelf<AudioListenerManager>();
        container.BindSelf<CameraShakeController>();
        container.BindSelf<Handlers>();
        container.BindSelf<HandlerRegistry>();
        container.BindSelf<ClientSettings>();
        container.BindSelf<HealthBarUpdater>();
        container.BindSelf<BattleArenaConfig>();
        container.BindSelf<MapPingController>();
        container.BindSelf<DamageFeedbackPresenter>();
        container.BindSelf<MachineRaycastComponent>();
        container.BindSelf<PlayerColourProvider>();
        container.BindSelf<VisibilityUtility>();
        container.BindSelf<InputFocusState>();
        container.BindSelf<GuiController>();
        container.BindSelf<ChatPresenter>();
        container.BindSelf<ScoreboardPresenter>();
        container.BindSelf<BattleStartConfig>();
        container.BindSelf<KillFeedPresenter>();
        container.BindSelf<MachineDeathHandler>();
        container.BindSelf<SpectatorCameraController>();
        container.BindSelf<MachineVisibilityTracker>();
        container.BindSelf<PlayerNameTagManager>();
        container.BindSelf<GameObjectPool>();
        container.BindSelf<VisibleOnScreenManager>();
        container.BindSelf<CubeDamageEffects>();
        container.BindSelf<CubeDestructionEffects>();
        container.BindSelf<MachineWeaponsRegistry>();
        container.BindSelf<CubeViewResolver>();
        container.BindSelf<MachineRootResolver>();
        container.BindSelf<EventBus>();
        container.BindSelf<ProjectilePoolConfig>();
        container.BindSelf<DamageEffectsConfig>();
        container.BindSelf<HealthRegenerationConfig>();
        container.BindSelf<RadarJammingEngine>();
        container.BindSelf<CubeHealingHandler>();
        container.BindSelf<MachineAlignmentController>();
        container.BindSelf<WeaponReloadController>();
        container.BindSelf<MachinePhysicsUpdater>();
        container.BindSelf<MachineMotorController>();
        container.BindSelf<CameraZoomController>();
        container.BindSelf<HitMarkerPresenter>();
        container.BindSelf<KillConfirmationPresenter>();
        container.BindSelf<BattleStatsPresenter>();
        container.BindSelf<MachineSoundController>();
        container.BindSelf<MachineLightController>();
        container.BindSelf<PlayerStateTracker>();
        container.BindSelf<RespawnLocationProvider>();
        container.BindSelf<EnemyMarkerManager>();
        container.BindSelf<AllyMarkerManager>();
        container.Bind<IStatsEventBus>().AsSingle<StatsEventBus>();
        container.BindSelf<CrosshairController>();
        container.BindSelf<LockOnNotifierEngine>();
        container.BindSelf<WeaponAimController>();
        container.BindSelf<AimAssistController>();
        container.BindSelf<GroundHeight>();
        container.Bind<IGameReset>().AsSingle<GameReset>();
        container.BindSelf<MachineStunHandler>();
        container.BindSelf<MachineEffectsManager>();
        container.BindSelf<InGameState>();
        container.BindSelf<WeaponCooldownConfig>();
        container.BindSelf<ChargeStore>();
        container.BindSelf<PowerStore>();
        container.BindSelf<HealthStore>();
        container.BindSelf<ShieldStore>();
        container.BindSelf<FusionTowerEngine>();
        container.BindSelf<TeamBaseConfig>();
        container.BindSelf<CapturePointController>();
        container.BindSelf<EqualizerController>();
        container.BindSelf<BattleTimer>();
        container.BindSelf<MatchResultPresenter>();
        container.BindSelf<SpawnProtectionController>();
        container.BindSelf<PlayerRankProvider>();
        container.BindSelf<InputController>();
        container.BindSelf<HUDPracticeHighScorePresenter>();
        container.BindSelf<HUDPracticeKillsPresenter>();
        container.BindSelf<PracticeModeController>();
        container.BindSelf<PracticeTargetSpawner>();
        container.BindSelf<WeaponSwitchController>();
        container.BindSelf<MachineSpawnEffect>();
        container.BindSelf<HudController>();
        container.BindSelf<MachineSpawnController>();
        container.BindSelf<BattleArenaLoader>();
        container.BindSelf<LockedOnEffectPresenter>();
        container.BindSelf<ModuleCooldownEngine>();
        container.BindSelf<ModuleActivationEngine>();
        container.BindSelf<WeaponShieldEngine>();
        container.BindSelf<ModuleEnergyEngine>();
        container.BindSelf<ModuleSelectionEngine>();
        container.BindSelf<ModuleVisualsEngine>();
        container.BindSelf<MaterialTimerService>();
        container.BindSelf<ItemCategoryEventBus>();
        container.BindSelf<ObjectPool>();
        container.BindSelf<ItemCategoryDispatcher>();
        container.BindSelf<ShieldStateBroadcaster>();
        // The broadcaster has to be bound first, because the next line builds it from the
        // container to construct the wrapper. The same bind-then-build order holds for each of the
        // paired bindings below.
        container.Bind<ShieldStateSource>().AsSingle(new ShieldStateSource(container.Build<ShieldStateBroadcaster>()));
        container.BindSelf<CloakStateBroadcaster>();
        container.Bind<CloakStateSource>().AsSingle(new CloakStateSource(container.Build<CloakStateBroadcaster>()));
        container.BindSelf<FirePressedObservable>();
        // Wraps the container's FirePressedObservable binding. SetUpEntitySystem builds that same
        // binding for FireInputEngine, FireButtonAudioEngine and TeslaRamEngine, and passes this
        // observer to WeaponFireTimingEngine.
        container.Bind<FirePressedObserver>().AsSingle(new FirePressedObserver(container.Build<FirePressedObservable>()));
        container.BindSelf<ModuleActionBroadcaster>();
        container.Bind<ModuleActionEvent>().AsSingle(new ModuleActionEvent(container.Build<ModuleActionBroadcaster>()));
        container.BindSelf<PlayerRespawnBroadcaster>();
        container.Bind<PlayerRespawnEvent>().AsSingle(new PlayerRespawnEvent(container.Build<PlayerRespawnBroadcaster>()));
        container.BindSelf<WeaponFiredObservable>();
        // Wraps the container's WeaponFiredObservable binding. SetUpEntitySystem builds that
        // binding again for the weapon engines and hands this observer to WeaponFireEffectsEngine.
        container.Bind<WeaponFiredObserver>().AsSingle(new WeaponFiredObserver(container.Build<WeaponFiredObservable>()));
        container.BindSelf<WeaponStatsLoader>();
        container.BindSelf<DestructionEffectsPool>();
        container.BindSelf<EffectsPoolTicker>();
        container.BindSelf<ImpactEffectsLoader>();
        container.BindSelf<LaserProjectileObjectPool>();
        container.BindSelf<PlasmaProjectileObjectPool>();
        container.BindSelf<NanoProjectileObjectPool>();
        container.BindSelf<AeroflakProjectileObjectPool>();
        container.BindSelf<RocketLauncherProjectileObjectPool>();
        container.BindSelf<IonDistorterProjectileObjectPool>();
        container.BindSelf<DamageIndicatorArrowPool>();
        container.BindSelf<ProjectileFactory>();
        container.BindSelf<ShieldEntityFactory>();
        container.BindSelf<WeaponEffectsInitialiser>();
        container.BindSelf<RocketFactory>();
        container.BindSelf<MineFactory>();
        container.BindSelf<LaserFactory>();
        container.BindSelf<PlasmaFactory>();
        container.BindSelf<NanoFactory>();
        container.BindSelf<FlakFactory>();
        container.BindSelf<IonFactory>();
        container.BindSelf<GuiCommandHandler>();
        container.BindSelf<ModuleFactory>();
        container.BindSelf<ItemRegistry>();
        container.BindSelf<ModuleStatusPanel>();
        container.BindSelf<WeaponSubCategoryUtility>();
        container.BindSelf<WeaponSwitchSoundPlayer>();

        container.BindSelf<NetworkStopNanoBeamObservable>();
        container.BindSelf<LockOnStateObservable>();
        container.Bind<IControlSettings>().AsSingle<ControlSettings>();
        container.Bind<IGameStatsProvider>().AsSingle<GameStatsProvider>();
        container.Bind<IPlayerSettings>().AsSingle<PlayerSettings>();
        container.Bind<NetworkEventSender>().AsSingle<PhotonNetworkEventSender>();
        container.Bind<IGameSession>().AsSingle<GameSession>();
        container.Bind<ITransformController>().AsSingle<TransformController>();
        container.Bind<INetworkBoltStateObservable>().AsSingle<NetworkBoltStateObservable>();
        container.Bind<INetworkDelayedDespawnObservable>().AsSingle<NetworkDelayedDespawnObservable>();
        container.Bind<ICubeService>().AsSingle<CubeService>();
        container.Bind<ICubeHolder>().AsSingle<CubeHolder>();
        container.Bind<IStateNotifier>().AsSingle<StateNotifier>();
        container.Bind<IBadgeState>().AsSingle<BadgeState>();
        container.Bind<IUnlockedItemsData>().AsSingle<UnlockedItemsData>();
        container.Bind<Mothership.IWallet>().AsSingle<Mothership.Wallet>();
        container.BindSelf<RigidbodyRegistry>();
        container.BindSelf<MachineConfigRegistry>();
        container.BindSelf<MachineStateRegistry>();
        container.BindSelf<TowerEffects>();
        container.BindSelf<FusionTowerSlots>();
        container.BindSelf<Simulation.Hardpoints.HardpointResources>();
        container.BindSelf<CommandService>();
        container.BindSelf<EventSubscriptionRegistry>();

        // Each settings object is created here and bound as an existing instance, so that the
        // container and the readers built in SetUpEntitySystem work from the object held in the
        // field.
        _moduleSettings = new ModuleSettings();
        container.Bind<ModuleSettings>().AsSingle<ModuleSettings>(_moduleSettings);
        _firingState = new FiringState();
        container.Bind<FiringState>().AsSingle<FiringState>(_firingState);
        _teleportSettings = new TeleportSettings();
        container.Bind<TeleportSettings>().AsSingle<TeleportSettings>(_teleportSettings);

        // The inner root is added to the ticker before it is wrapped, and later engines get added
        // to it through _nodeEnginesRoot.
        var nodeEngines = new Svelto.ES.EnginesRoot();
        _tickEngine.Add(nodeEngines);
        _nodeEnginesRoot = new Svelto.ES.UnityEnginesRoot(nodeEngines);
        container.Bind<Svelto.ES.UnityEnginesRoot>().AsSingle<Svelto.ES.UnityEnginesRoot>(_nodeEnginesRoot);
        container.Bind<IPlayerIdentity>().AsSingle<PlayerIdentityProvider>();
        container.BindSelf<PlayerIdentityProvider>();
    }

    /// <summary>
    /// Runs after SetUpContainerForContext and before SetupNetworkContainerForContext. It only
    /// registers bindings and builds nothing.
    /// </summary>
    void SetupNetworkContainer()
    {
        container.BindSelf<NetworkMachineManager>();
        container.BindSelf<NetworkPlayerRegistry>();
        container.BindSelf<NetworkMessageDispatcher>();
        container.Bind<ITargetLookup>().AsSingle<TargetingService>();
        container.BindSelf<PlayerIdRegistry>();
        container.BindSelf<SessionState>();
        container.BindSelf<EntityLookup>();
        container.BindSelf<NetworkDamageSender>();
        container.BindSelf<NetworkHealthReceiver>();
        container.BindSelf<WeaponRaycastContainer>();
        container.Bind<ITeamInfo>().AsSingle<TeamInfo>();
        container.BindSelf<NetworkWeaponFireSender>();
        container.BindSelf<NetworkWeaponFireReceiver>();
        container.BindSelf<NetworkSpawnHandler>();
        container.BindSelf<LobbyCountdown>();
        container.BindSelf<NetworkKillHandler>();
        container.BindSelf<NetworkChatClient>();
        container.BindSelf<AIMindRegistry>();
    }

    /// <summary>
    /// Called after SetUpContainer, because every entry here comes from container.Build and is
    /// added to _tickEngine. The derived context adds its own tickables at the end.
    /// </summary>
    void SetupTickables()
    {
        // GuiController is wrapped in a GuiPauseTicker instead of being added to the ticker
        // directly.
        _tickEngine.Add(new GuiPauseTicker(container.Build<GuiController>()));
        _tickEngine.Add(container.Build<SimulationClock>());
        _tickEngine.Add(container.Build<SpectatorCameraController>());
        _tickEngine.Add(container.Build<HealthBarUpdater>());
        _tickEngine.Add(container.Build<DamageFeedbackPresenter>());
        _tickEngine.Add(container.Build<MachineSoundController>());
        _tickEngine.Add(container.Build<MachineLightController>());
        _tickEngine.Add(container.Build<MachineAlignmentController>());
        _tickEngine.Add(container.Build<MapPingController>());
        _tickEngine.Add(container.Build<CameraShakeController>());
        _tickEngine.Add(container.Build<RadarJammingEngine>());
        _tickEngine.Add(container.Build<EffectsPoolTicker>());

        _tickEngine.Add(container.Build<MachinePhysicsUpdater>());
        _tickEngine.Add(container.Build<MachineMotorController>());
        _tickEngine.Add(container.Build<CameraZoomController>());
        _tickEngine.Add(container.Build<CrosshairController>());
        _tickEngine.Add(container.Build<LockedOnEffectPresenter>());
        _tickEngine.Add(container.Build<CapturePointController>());
        _tickEngine.Add(container.Build<LobbyCountdown>());
        _tickEngine.Add(container.Build<NetworkPingMonitor>());
        _tickEngine.Add(container.Build<ForceQuitWatcher>());
        _tickEngine.Add(container.Build<GameEventCollector>());
        _tickEngine.Add(container.Build<TeamEventRelay>());

        SetupTickablesForContext();
    }
    #endregion

    #region Initialization of the classes
    /// <summary>
    /// Creates the legacy engines root and fills it. Several objects go into it, into the ticker,
    /// or into both. An object is added as an engine with AddEngine and as a component with
    /// AddComponent, and gameReset is added in all three ways.
    /// </summary>
    void SetUpEntitySystemLegacy()
    {
        enginesRoot = new Svelto.ES.Legacy.EnginesRoot();

        var cursorMode            = container.Build<ICursorMode>();
        var serviceRequestFactory = container.Build<IServiceRequestFactory>();
        GuiController = container.Build<GuiController>();
        enginesRoot.AddEngine(GuiController);
        // Receives the InputFocusState from the container along with an array of four input
        // plugins. Only the weapon plugin takes a dependency, which is the cursor mode built
        // above.
        var inputEngine = new InputEngine(container.Build<InputFocusState>(), 
                                          new IInputPlugin[]
                                          {
                                              new WeaponInputPlugin(cursorMode)
                                            , new MovementInputPlugin()
                                            , new CameraInputPlugin()
                                            , new DebugInputPlugin() 
                                          });
        enginesRoot.AddEngine(inputEngine);
        _tickEngine.Add(inputEngine);

        // container.Inject fills dependencies on an instance created here and returns it. This
        // method and SetUpEntitySystem use that pattern wherever a type is constructed with new.
        var cameraEngine = container.Inject(new CameraEngine());
        enginesRoot.AddEngine(cameraEngine);
        _tickEngine.Add(cameraEngine);

        enginesRoot.AddEngine(new WorldSwitchEngine(container.Build<IDispatchWorldSwitching>()));

        enginesRoot.AddComponent(container.Build<MachineRaycastComponent>());

        var gameReset = container.Build<IGameReset>();
        enginesRoot.AddEngine(gameReset);
        _tickEngine.Add(gameReset);
        enginesRoot.AddComponent(gameReset);

        var weaponReloadController = container.Build<WeaponReloadController>();
        _tickEngine.Add(weaponReloadController);
        enginesRoot.AddComponent(weaponReloadController);

        var weaponSwitchController = container.Build<WeaponSwitchController>();
        enginesRoot.AddEngine(weaponSwitchController);
        _tickEngine.Add(weaponSwitchController);

        var serviceRequestEngine = new ServiceRequestEngine(serviceRequestFactory);
        enginesRoot.AddEngine(serviceRequestEngine);
        _tickEngine.Add(serviceRequestEngine);

        var playerActionEngine = container.Inject(new PlayerActionEngine());
        enginesRoot.AddEngine(playerActionEngine);

        // Goes into _nodeEnginesRoot instead of the legacy root, and is also kept in a field.
        _networkInputEngine = container.Inject(new NetworkInputEngine());
        _nodeEnginesRoot.AddEngine(_networkInputEngine);
        _tickEngine.Add(_networkInputEngine);

        var machineControlEngine = container.Inject(new MachineControlEngine());
        enginesRoot.AddEngine(machineControlEngine);
        _tickEngine.Add(machineControlEngine);

        var fusionTowerEngine = container.Build<FusionTowerEngine>();
        // Receives the game object factory through a setter, not through injection.
        fusionTowerEngine.SetGameObjectFactory(_gameObjectFactory);
        enginesRoot.AddEngine(fusionTowerEngine);
        var expiringObjectEngine = container.Inject(new ExpiringObjectEngine());
        enginesRoot.AddEngine(expiringObjectEngine);
        _tickEngine.Add(expiringObjectEngine);
        enginesRoot.AddEngine(container.Inject(new ShieldChargeInputEngine()));
        enginesRoot.AddComponent(new CharacterInputRelay());
        enginesRoot.AddComponent(new FirstInputListener());
        enginesRoot.AddComponent(container.Inject(new BadgeUnlockScreenController()));
        
        // The derived context adds its legacy engines before the command handlers are registered
        // on the next line.
        SetUpEntitySystemForContextLegacy();

        // Passes GuiController an array holding one handler, the container's GuiCommandHandler.
        GuiController.RegisterCommands(new GuiCommandHandler[]{container.Build<GuiCommandHandler>()});
    }

    /// <summary>
    /// Engines are registered on _nodeEnginesRoot, and some are also added to the ticker or
    /// registered for destruction notification. Publishers and subscribers are linked by handing
    /// the same observable, or an observer wrapping it, to each side. For example,
    /// HealthEventsEngine gets healthChangedObservable, while MachineHealthEngine and LockOnEngine
    /// get the observers built around it.
    /// </summary>
    void SetUpEntitySystem()
    {
        var networkStopNanoBeamObservable = container.Build<NetworkStopNanoBeamObservable>();
        var lockOnStateObservable = container.Build<LockOnStateObservable>();
        // The health and destroyed observables are created locally, not bound, so only the engines
        // given them or their observers here are linked through them.
        var healthChangedObservable = new HealthChangedObservable();
        var machineDestroyedObservable = new MachineDestroyedObservable();
        var healthChangedObserver = new HealthChangedObserver(healthChangedObservable);
        var machineDestroyedObserver = new MachineDestroyedObserver(machineDestroyedObservable);

        MachineHealthEngine machineHealthEngine = container.Inject(new MachineHealthEngine(healthChangedObserver, machineDestroyedObserver));
        _contextNotifier.AddFrameworkDestructionListener(machineHealthEngine);
        _nodeEnginesRoot.AddEngine(machineHealthEngine);
        // Also added as a component to the legacy root, which SetUpEntitySystemLegacy must already
        // have created.
        enginesRoot.AddComponent(machineHealthEngine);
        CubeHealthEngine cubeHealthEngine = container.Inject(new CubeHealthEngine());
        _nodeEnginesRoot.AddEngine(cubeHealthEngine);
        ModuleCooldownEngine moduleCooldownEngine = container.Build<ModuleCooldownEngine>();
        _nodeEnginesRoot.AddEngine(moduleCooldownEngine);
        _tickEngine.Add(moduleCooldownEngine);
        _contextNotifier.AddFrameworkDestructionListener(moduleCooldownEngine);
        ModuleActivationEngine moduleActivationEngine = container.Build<ModuleActivationEngine>();
        _nodeEnginesRoot.AddEngine(moduleActivationEngine);
        WeaponShieldEngine weaponShieldEngine = container.Build<WeaponShieldEngine>();
        _nodeEnginesRoot.AddEngine(weaponShieldEngine);
        _tickEngine.Add(weaponShieldEngine);
        ModuleEnergyEngine moduleEnergyEngine = container.Build<ModuleEnergyEngine>();
        _nodeEnginesRoot.AddEngine(moduleEnergyEngine);
        _contextNotifier.AddFrameworkDestructionListener(moduleEnergyEngine);
        ModuleSelectionEngine moduleSelectionEngine = container.Build<ModuleSelectionEngine>();
        _nodeEnginesRoot.AddEngine(moduleSelectionEngine);
        HealthEventsEngine healthEventsEngine = container.Inject(new HealthEventsEngine(healthChangedObservable, machineDestroyedObservable));
        _nodeEnginesRoot.AddEngine(healthEventsEngine);

        // WeaponSwitchEngine publishes on this observable, and WeaponFireEffectsEngine receives
        // the observer built around it.
        var weaponSwitchObservable = new WeaponSwitchObservable();
        var weaponSwitchObserver = new WeaponSwitchObserver(weaponSwitchObservable);
        WeaponSwitchEngine weaponSwitchEngine = container.Inject(new WeaponSwitchEngine(weaponSwitchObservable));
        _nodeEnginesRoot.AddEngine(weaponSwitchEngine);
        _tickEngine.Add(weaponSwitchEngine);

        var weaponFiredObservable = container.Build<WeaponFiredObservable>();
        // A single FiringObserver over _firingState is shared by WeaponTargetingEngine,
        // WeaponNoFireFeedbackEngine, TeslaRamEngine and NanoBeamEngine.
        var firingObserver = new FiringObserver(_firingState);
        // TeleportEngine is the only engine given this reader.
        var teleportSettingsReader = new TeleportSettingsReader(_teleportSettings);
        WeaponFireEffectsEngine weaponFireEffectsEngine = container.Inject(new WeaponFireEffectsEngine(container.Build<WeaponFiredObserver>(), weaponSwitchObserver));
        _nodeEnginesRoot.AddEngine(weaponFireEffectsEngine);
        _tickEngine.Add(weaponFireEffectsEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponFireEffectsEngine);

        var firePressedObservable = container.Build<FirePressedObservable>();
        FireInputEngine fireInputEngine = container.Inject(new FireInputEngine(firePressedObservable));
        _nodeEnginesRoot.AddEngine(fireInputEngine);
        _tickEngine.Add(fireInputEngine);
        WeaponAimEngine weaponAimEngine = container.Inject(new WeaponAimEngine());
        _nodeEnginesRoot.AddEngine(weaponAimEngine);
        WeaponRangeEngine weaponRangeEngine = container.Inject(new WeaponRangeEngine());
        _nodeEnginesRoot.AddEngine(weaponRangeEngine);

        // WeaponFireTimingEngine publishes readiness that WeaponTargetingEngine observes, so both must
        // use this one instance.
        var weaponReadyObservable = new WeaponReadyObservable();
        WeaponTargetingEngine weaponTargetingEngine = container.Inject(new WeaponTargetingEngine(new WeaponReadyObserver(weaponReadyObservable), firingObserver));
        _nodeEnginesRoot.AddEngine(weaponTargetingEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponTargetingEngine);
        WeaponAccuracyEngine weaponAccuracyEngine = container.Inject(new WeaponAccuracyEngine());
        _nodeEnginesRoot.AddEngine(weaponAccuracyEngine);
        _tickEngine.Add(weaponAccuracyEngine);
        WeaponSpreadEngine weaponSpreadEngine = container.Inject(new WeaponSpreadEngine());
        _nodeEnginesRoot.AddEngine(weaponSpreadEngine);
        _tickEngine.Add(weaponSpreadEngine);
        FireButtonAudioEngine fireButtonAudioEngine = container.Inject(new FireButtonAudioEngine(firePressedObservable));
        _nodeEnginesRoot.AddEngine(fireButtonAudioEngine);
        _contextNotifier.AddFrameworkDestructionListener(fireButtonAudioEngine);

        // WeaponFireTimingEngine publishes no-fire events that WeaponNoFireFeedbackEngine observes
        // through this shared instance.
        var weaponNoFireObservable = new WeaponNoFireObservable();
        // Must come after weaponReadyObservable and weaponNoFireObservable are created. The same
        // two instances reach WeaponTargetingEngine and WeaponNoFireFeedbackEngine through their
        // observers.
        WeaponFireTimingEngine weaponFireEngine = container.Inject(new WeaponFireTimingEngine(weaponReadyObservable, weaponNoFireObservable, container.Build<FirePressedObserver>()));
        _nodeEnginesRoot.AddEngine(weaponFireEngine);
        _tickEngine.Add(weaponFireEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponFireEngine);
        WeaponAmmoEngine weaponAmmoEngine = container.Inject(new WeaponAmmoEngine());
        _nodeEnginesRoot.AddEngine(weaponAmmoEngine);
        _tickEngine.Add(weaponAmmoEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponAmmoEngine);
        WeaponNoFireFeedbackEngine weaponNoFireFeedbackEngine = container.Inject(new WeaponNoFireFeedbackEngine(new WeaponNoFireObserver(weaponNoFireObservable), firingObserver));
        _nodeEnginesRoot.AddEngine(weaponNoFireFeedbackEngine);
        _tickEngine.Add(weaponNoFireFeedbackEngine);
        _contextNotifier.AddFrameworkDestructionListener(weaponNoFireFeedbackEngine);

        // The laser, plasma, rail, rocket, rocket lock-on and tesla ram engines all receive the
        // same weaponFiredObservable built above.
        LaserWeaponEngine laserWeaponEngine = container.Inject(new LaserWeaponEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(laserWeaponEngine);
        PlasmaWeaponEngine plasmaWeaponEngine = container.Inject(new PlasmaWeaponEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(plasmaWeaponEngine);
        RailWeaponEngine railWeaponEngine = container.Inject(new RailWeaponEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(railWeaponEngine);
        RocketWeaponEngine rocketWeaponEngine = container.Inject(new RocketWeaponEngine(weaponFiredObservable));
        _nodeEnginesRoot.AddEngine(rocketWeaponEngine);
        // Observes lockOnStateObservable, which LockOnEngine receives further down as its
        // publisher.
        RocketLockOnEngine rocketLockOnEngine = container.Inject(new RocketLockOnEngine(weaponFiredObservable, new LockOnStateObserver(lockOnStateObservable)));
        _nodeEnginesRoot.AddEngine(rocketLockOnEngine);
        _tickEngine.Add(rocketLockOnEngine);
        ProjectileSpawnEngine projectileSpawnEngine = container.Inject(new ProjectileSpawnEngine());
        _nodeEnginesRoot.AddEngine(projectileSpawnEngine);
        ProjectileMovementEngine projectileMovementEngine = container.Inject(new ProjectileMovementEngine());
        _nodeEnginesRoot.AddEngine(projectileMovementEngine);
        ProjectileCollisionEngine projectileCollisionEngine = container.Inject(new ProjectileCollisionEngine());
        _nodeEnginesRoot.AddEngine(projectileCollisionEngine);
        _tickEngine.Add(projectileCollisionEngine);
        ProjectileLifetimeEngine projectileLifetimeEngine = container.Inject(new ProjectileLifetimeEngine());
        _nodeEnginesRoot.AddEngine(projectileLifetimeEngine);
        _tickEngine.Add(projectileLifetimeEngine);
        MineEngine mineEngine = container.Inject(new MineEngine());
        _nodeEnginesRoot.AddEngine(mineEngine);
        _tickEngine.Add(mineEngine);
        FlakProximityEngine flakProximityEngine = container.Inject(new FlakProximityEngine());
        _nodeEnginesRoot.AddEngine(flakProximityEngine);
        _tickEngine.Add(flakProximityEngine);
        HitEffectsEngine hitEffectsEngine = container.Inject(new HitEffectsEngine());
        _nodeEnginesRoot.AddEngine(hitEffectsEngine);
        DamageIndicatorEngine damageIndicatorEngine = container.Inject(new DamageIndicatorEngine());
        _nodeEnginesRoot.AddEngine(damageIndicatorEngine);
        _tickEngine.Add(damageIndicatorEngine);
        CubeDamageEngine cubeDamageEngine = container.Inject(new CubeDamageEngine());
        _nodeEnginesRoot.AddEngine(cubeDamageEngine);
        MachineDamageEngine machineDamageEngine = container.Inject(new MachineDamageEngine());
        _nodeEnginesRoot.AddEngine(machineDamageEngine);
        HealingEngine healingEngine = container.Inject(new HealingEngine());
        _nodeEnginesRoot.AddEngine(healingEngine);
        DeathEngine deathEngine = container.Inject(new DeathEngine());
        _nodeEnginesRoot.AddEngine(deathEngine);
        RespawnEngine respawnEngine = container.Inject(new RespawnEngine());
        _nodeEnginesRoot.AddEngine(respawnEngine);
        // Every module engine gets its own ModuleSettingsReader, but all of those readers wrap the
        // one _moduleSettings instance bound in BindTypes.
        ModuleEnergyDrainEngine moduleEnergyDrainEngine = container.Inject(new ModuleEnergyDrainEngine(new ModuleSettingsReader(_moduleSettings)));
        _nodeEnginesRoot.AddEngine(moduleEnergyDrainEngine);
        ModuleActivationCostEngine moduleActivationCostEngine = container.Inject(new ModuleActivationCostEngine(new ModuleSettingsReader(_moduleSettings)));
        _nodeEnginesRoot.AddEngine(moduleActivationCostEngine);
        ModuleRangeEngine moduleRangeEngine = container.Inject(new ModuleRangeEngine(new ModuleSettingsReader(_moduleSettings)));
        _nodeEnginesRoot.AddEngine(moduleRangeEngine);
        LaserTrailEngine laserTrailEngine = container.Inject(new LaserTrailEngine());
        _nodeEnginesRoot.AddEngine(laserTrailEngine);
        _tickEngine.Add(laserTrailEngine);
        EmpEngine empEngine = container.Inject(new EmpEngine());
        _nodeEnginesRoot.AddEngine(empEngine);
        ModuleVisualsEngine moduleVisualsEngine = container.Build<ModuleVisualsEngine>();
        _nodeEnginesRoot.AddEngine(moduleVisualsEngine);
        CloakEngine cloakEngine = container.Inject(new CloakEngine());
        _nodeEnginesRoot.AddEngine(cloakEngine);
        RadarEngine radarEngine = container.Inject(new RadarEngine());
        _nodeEnginesRoot.AddEngine(radarEngine);
        _tickEngine.Add(radarEngine);

        _nodeEnginesRoot.AddEngine(container.Inject(new ShieldModuleEngine(new ModuleSettingsReader(_moduleSettings))));

        TeleportEngine teleportEngine = container.Inject(new TeleportEngine(teleportSettingsReader));
        _nodeEnginesRoot.AddEngine(teleportEngine);
        _tickEngine.Add(teleportEngine);
        BlinkEngine blinkEngine = container.Inject(new BlinkEngine());
        _nodeEnginesRoot.AddEngine(blinkEngine);
        _tickEngine.Add(blinkEngine);
        LockOnEngine lockOnEngine = container.Inject(new LockOnEngine(lockOnStateObservable, healthChangedObserver, machineDestroyedObserver));
        _nodeEnginesRoot.AddEngine(lockOnEngine);
        _tickEngine.Add(lockOnEngine);
        TeslaRamEngine teslaRamEngine = container.Inject(new TeslaRamEngine(weaponFiredObservable, firePressedObservable, firingObserver));
        _nodeEnginesRoot.AddEngine(teslaRamEngine);
        _tickEngine.Add(teslaRamEngine);
        _contextNotifier.AddFrameworkDestructionListener(teslaRamEngine);
        CubeConnectivityEngine cubeConnectivityEngine = container.Inject(new CubeConnectivityEngine());
        _nodeEnginesRoot.AddEngine(cubeConnectivityEngine);

        _nodeEnginesRoot.AddEngine(container.Inject(new GhostModuleEngine(new ModuleSettingsReader(_moduleSettings))));

        // The observer wraps the container's NetworkStopNanoBeamObservable built at the top of
        // this method.
        NanoBeamEngine nanoBeamEngine = container.Inject(new NanoBeamEngine(new NetworkStopNanoBeamObserver(networkStopNanoBeamObservable), firingObserver));
        _nodeEnginesRoot.AddEngine(nanoBeamEngine);
        _tickEngine.Add(nanoBeamEngine);
        _contextNotifier.AddFrameworkDestructionListener(nanoBeamEngine);
        HoverEngine hoverEngine = container.Inject(new HoverEngine());
        _nodeEnginesRoot.AddEngine(hoverEngine);
        _tickEngine.Add(hoverEngine);
        ThrusterEngine thrusterEngine = container.Inject(new ThrusterEngine());
        _nodeEnginesRoot.AddEngine(thrusterEngine);
        _tickEngine.Add(thrusterEngine);
        MachineGroundingEngine machineGroundingEngine = container.Inject(new MachineGroundingEngine());
        _nodeEnginesRoot.AddEngine(machineGroundingEngine);
        _tickEngine.Add(machineGroundingEngine);

        // Runs after all base node engines are registered and before BuildClasses.
        SetUpEntitySystemForContext();
    }

    /// <summary>
    /// Runs last in the constructor, when every binding, tickable and engine exists. Most calls
    /// only create and inject the object through the container, and their results are not stored
    /// here.
    /// </summary>
    void BuildClasses()
    {
        container.Build<BattleStartConfig>();
        container.Build<KillFeedPresenter>();
        container.Build<BattleStatsPresenter>();
        container.Build<BattleArenaConfig>();
        container.Build<TeamBaseConfig>();
        container.Build<MachineSpawnController>();
        container.Build<WeaponStatsLoader>();
        container.Build<ImpactEffectsLoader>();

        var battleArenaLoader = container.Build<BattleArenaLoader>();
        // Initialise is called explicitly after construction, unlike the other objects built here.
        battleArenaLoader.Initialise();

        container.Build<InGameState>();
        container.Inject(new WeaponEffectsInitialiser());
        _sceneTransition = container.Inject(new SceneTransition());
        _contextNotifier.AddFrameworkDestructionListener(_sceneTransition);
        _sceneLoader = container.Inject(new SceneLoader());
        // This registration is what lets OnContextInitialized notify the scene loader.
        _contextNotifier.AddFrameworkInitializationListener(_sceneLoader);
        _contextNotifier.AddFrameworkDestructionListener(_sceneLoader);
        container.Build<WeaponSwitchSoundPlayer>();
        container.Build<ConfigurationLoader>();
        container.Build<MatchmakingStatusTracker>();
        container.Build<TeamBaseAudioAlerts>();
        container.Build<WeaponLimitTracker>();
        container.Build<CubeGunPresenter>();

        BuildClassesForContext();
    }
    #endregion

    #region Partially Abstract Methods
    /// <summary>
    /// Called at the end of SetUpContainer, after all base bindings and before the base network
    /// bindings.
    /// </summary>
    public abstract void SetUpContainerForContext();

    /// <summary>
    /// Called at the end of SetUpContainer, after SetupNetworkContainer.
    /// </summary>
    public abstract void SetupNetworkContainerForContext();

    /// <summary>
    /// Called at the end of SetupTickables, once the base tickables are added.
    /// </summary>
    public abstract void SetupTickablesForContext();

    /// <summary>
    /// Called in SetUpEntitySystemLegacy, after the base legacy engines and before GuiController
    /// registers its command handlers.
    /// </summary>
    public abstract void SetUpEntitySystemForContextLegacy();

    /// <summary>
    /// Called at the end of SetUpEntitySystem, once all base node engines are registered.
    /// </summary>
    public abstract void SetUpEntitySystemForContext();

    /// <summary>
    /// Called at the end of BuildClasses, the last constructor step.
    /// </summary>
    public abstract void BuildClassesForContext();
    #endregion

    #region Fully Abstract Methods
    /// <summary>
    /// Called from the constructor before the container exists, so an override cannot use
    /// container, _gameObjectFactory or _tickEngine.
    /// </summary>
    protected abstract void Init();
    #endregion

    /// <summary>
    /// Drops this root's references to the three settings objects. Their container bindings and the
    /// readers built from them are not changed here.
    /// </summary>
    void Destroy()
    {
        _moduleSettings = null;
        _firingState = null;
        _teleportSettings = null;
    }
}
