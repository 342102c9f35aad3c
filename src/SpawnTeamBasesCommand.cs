/*
 * Builds and places the two team bases from the setup data passed to Inject. Execute copies the
 * team id and setup values into one BaseSpawnData, then spawns team 0 and team 1 in turn. Each
 * spawn builds the base from the prefab pool, stamps the team id on its items and registers the
 * base in every registry under an id equal to its team index. It then positions the base, sets
 * enemy or local visuals and beam, and publishes a TowerStateEvent. A base counts as the local
 * team's when its index matches CurrentTeam's team id.
 */
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Simulation;
using UnityEngine;

internal sealed class SpawnTeamBasesCommand : IInjectableCommand<object> {
    private TeamBaseSetupData setupData;
    /// <summary>
    /// Amount the body root is lowered after the core cube is aligned to the setup position; see
    /// PositionBase.
    /// </summary>
    private const float BaseHeightOffset = 2.4f;

    [Svelto.IoC.Inject]
    public PlayerIdRegistry BaseIdRegistry {
        private get { return baseIdRegistry; }
        set { baseIdRegistry = value; }
    }
    private PlayerIdRegistry baseIdRegistry;

    [Svelto.IoC.Inject]
    public MachineStateRegistry BaseLinkRegistry {
        private get { return baseLinkRegistry; }
        set { baseLinkRegistry = value; }
    }
    private MachineStateRegistry baseLinkRegistry;

    [Svelto.IoC.Inject]
    public TeamBaseIndex TeamBaseRegistry {
        private get { return teamBaseRegistry; }
        set { teamBaseRegistry = value; }
    }
    private TeamBaseIndex teamBaseRegistry;

    [Svelto.IoC.Inject]
    public CubeViewResolver TeamBaseLocator {
        private get { return teamBaseLocator; }
        set { teamBaseLocator = value; }
    }
    private CubeViewResolver teamBaseLocator;

    [Svelto.IoC.Inject]
    public EntityLookup BaseViews {
        private get { return baseViews; }
        set { baseViews = value; }
    }
    private EntityLookup baseViews;

    [Svelto.IoC.Inject]
    public RigidbodyRegistry RigidbodyRegistry {
        private get { return rigidbodyRegistry; }
        set { rigidbodyRegistry = value; }
    }
    private RigidbodyRegistry rigidbodyRegistry;

    [Svelto.IoC.Inject]
    public SessionState SessionState {
        private get { return sessionState; }
        set { sessionState = value; }
    }
    private SessionState sessionState;

    [Svelto.IoC.Inject]
    public ITargetLookup TargetLookup {
        private get { return targetLookup; }
        set { targetLookup = value; }
    }
    private ITargetLookup targetLookup;

    [Svelto.IoC.Inject]
    public ITeamInfo CollisionGrids {
        private get { return collisionGrids; }
        set { collisionGrids = value; }
    }
    private ITeamInfo collisionGrids;

    [Svelto.IoC.Inject]
    public BaseStateController BaseState {
        private get { return baseState; }
        set { baseState = value; }
    }
    private BaseStateController baseState;

    [Svelto.IoC.Inject]
    public Simulation.TeamBaseDestructionAudioTrigger BaseCollection {
        private get { return baseCollection; }
        set { baseCollection = value; }
    }
    private Simulation.TeamBaseDestructionAudioTrigger baseCollection;

    [Svelto.IoC.Inject]
    public IGameObjectFactory GameObjectFactory {
        private get { return gameObjectFactory; }
        set { gameObjectFactory = value; }
    }
    private IGameObjectFactory gameObjectFactory;

    [Svelto.IoC.Inject]
    public ViewFactory ViewSource {
        private get { return viewSource; }
        set { viewSource = value; }
    }
    private ViewFactory viewSource;

    [Svelto.IoC.Inject]
    public EventBus EventBus {
        private get { return eventBus; }
        set { eventBus = value; }
    }
    private EventBus eventBus;

    [Svelto.IoC.Inject]
    public PrefabPool PrefabSource {
        private get { return prefabSource; }
        set { prefabSource = value; }
    }
    private PrefabPool prefabSource;

    [Svelto.IoC.Inject]
    public TowerEffects BaseVisibility {
        private get { return baseVisibility; }
        set { baseVisibility = value; }
    }
    private TowerEffects baseVisibility;

    [Svelto.IoC.Inject]
    public IPlayerIdentity CurrentTeam {
        private get { return currentTeam; }
        set { currentTeam = value; }
    }
    private IPlayerIdentity currentTeam;

    public ICommand Inject(object a) {
        // SpawnBases reads setupData without a check, so Inject must receive a TeamBaseSetupData
        // before Execute runs.
        setupData = a as TeamBaseSetupData;
        return this;
    }

    public void Execute() {
        SpawnBases();
    }

    private void SpawnBases() {
        // One BaseSpawnData object serves both teams, so both TowerStateEvents carry the same
        // instance; tnn and tnm both take nnn.
        BaseSpawnData spawnData = new BaseSpawnData();
        spawnData.teamId = setupData.teamId;
        spawnData.tnn = setupData.nnn;
        spawnData.tnm = setupData.nnn;
        spawnData.tno = setupData.nnp;
        // Team indices are fixed at 0 and 1, so setupData.positions and setupData.rotations need
        // at least two entries each.
        SpawnTeamBase(0, spawnData);
        SpawnTeamBase(1, spawnData);
    }

    private void SpawnTeamBase(int team, BaseSpawnData spawnData) {
        bool isCurrentTeam = IsCurrentTeam(team);
        TowerBuildData baseView = PrefabSource.BuildBase(team);
        // GetComponentInChildren skips inactive objects by default, so the root is activated
        // before FindBaseObject searches it.
        baseView.root.SetActive(true);
        AssignTeam(baseView.cubes, spawnData.teamId);
        RegisterBase(baseView, team);
        GameObject coreCube = FindBaseObject(baseView.root);
        Transform coreTransform = coreCube.transform;
        // The core cube's local offset is passed so the body root can be placed where the core,
        // not the root, lands on the setup position.
        PositionBase(baseView, setupData.positions[team], setupData.rotations[team], coreTransform);
        BaseState.SetBasePosition(setupData.positions[team], isCurrentTeam);
        UpdateVisibility(isCurrentTeam, baseView);
        SwitchBeam(isCurrentTeam, coreTransform);
        // Emitter objects are created only when the setup asks for them; the beam switch above
        // runs either way.
        if (setupData.attachBeamEmitters) {
            AttachBeamEmitter(isCurrentTeam, coreTransform);
        }
        BaseCollection.AddBase(team, coreCube);
        // The first two arguments are both the team index, the same value RegisterBase uses as the
        // base id.
        TowerStateEvent stateEvent = new TowerStateEvent(team, team, isCurrentTeam, TargetType.TeamBase, baseView, spawnData);
        EventBus.Publish(stateEvent);
    }

    private GameObject FindBaseObject(GameObject container) {
        // Takes the first CubeInstance in the base hierarchy as the core cube; with none found,
        // reading gameObject throws.
        return container.GetComponentInChildren<CubeInstance>().gameObject;
    }

    private void AssignTeam(FasterList<EquipmentItem> items, int teamId) {
        for (int i = 0; i < items.Count; i++) {
            // Both fields get the spawn's team id, which is the same setupData.teamId for both
            // bases, not the base's team index.
            items[i].tol = teamId;
            items[i].tom = teamId;
        }
    }

    private void RegisterBase(TowerBuildData baseView, int team) {
        // The id equals the team index, so the bases get ids 0 and 1 in every registry below.
        int id = team;
        baseView.index = id;
        BaseIdRegistry.RegisterMachine(TargetType.TeamBase, team, id);
        BaseIdRegistry.RegisterPlayer(TargetType.TeamBase, team, id);
        BaseLinkRegistry.Register(TargetType.TeamBase, id, baseView.machineState);
        BaseViews.RegisterRoot(TargetType.TeamBase, id, baseView.root);
        // Only the first body supplies the collider registered for the base.
        RigidbodyRegistry.RegisterRigidbody(TargetType.TeamBase, id, baseView.bodies[0].rigidbody);
        CollisionGrids.RegisterCollisionGrid(TargetType.TeamBase, id, baseView.collisionGrid);
        SessionState.AddTarget(TargetType.TeamBase, team);
        TargetLookup.RegisterTarget(TargetType.TeamBase, team, team);
    }

    private void AttachBeamEmitter(bool isCurrentTeam, Transform parent) {
        GameObject emitter = null;
        if (isCurrentTeam) {
            // The emitter prefab name depends on whether the base belongs to the local team; both
            // names come from StringLookup.
            emitter = GameObjectFactory.Build(StringLookup.Get(1840112083));
        } else {
            emitter = GameObjectFactory.Build(StringLookup.Get(1840112107));
        }
        // Parenting to the core cube and then zeroing local position and rotation puts the emitter
        // exactly on the core.
        emitter.transform.SetParent(parent);
        emitter.transform.localPosition = Vector3.zero;
        emitter.transform.localRotation = Quaternion.identity;
    }

    private void PositionBase(TowerBuildData baseView, Vector3 position, Quaternion rotation, Transform baseTransform) {
        // Rotating the core's local offset and subtracting it gives the root position that puts
        // the core on the setup position. Example: position (10,0,0), identity rotation and core
        // offset (1,3,0) give target (9,-3,0), and after the height offset the root sits at
        // (9,-5.4,0).
        Vector3 target = position - rotation * baseTransform.localPosition;
        Transform rootTransform = baseView.bodies[0].root.transform;
        rootTransform.position = target - new Vector3(0f, BaseHeightOffset, 0f);
        rootTransform.rotation = rotation;
    }

    private void UpdateVisibility(bool isCurrentTeam, TowerBuildData baseView) {
        // Passing the negated flag marks the other team's base as the enemy.
        BaseVisibility.SetEnemy(!isCurrentTeam, baseView.root);
    }

    private void SwitchBeam(bool isCurrentTeam, Transform baseTransform) {
        // The core cube must carry a BaseBeamTeamSwitcher, since GetComponent returns null
        // otherwise and the next call throws.
        BaseBeamTeamSwitcher switcher = baseTransform.GetComponent<BaseBeamTeamSwitcher>();
        switcher.SwitchBeam(isCurrentTeam);
    }

    private bool IsCurrentTeam(int team) {
        // Only team indices 0 and 1 are passed here, so only the one matching the team id counts
        // as current.
        return (CurrentTeam.GetTeamId() == team);
    }
}
