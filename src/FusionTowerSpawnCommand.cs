/*
 * Spawns the three fusion towers of a match from injected spawn data. Execute requests the tower
 * model from a service, and spawning happens in the answer callback. The callback builds one tower
 * per lane (top, mid, bottom) from the same model bytes and health settings. Each tower is built,
 * named, given health, registered under its lane index with several services, positioned, coloured
 * by team and placed. A state event is then published for it. Team -1 marks a neutral tower.
 */
using System.Collections.Generic;
using Svelto.Command;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class FusionTowerSpawnCommand : IInjectableCommand<object>
{
    /// <summary>
    /// Read in the load callback rather than in Execute, so it must still hold this command's data
    /// when the service answers.
    /// </summary>
    FusionTowerSpawnData _spawnData;

    [Inject] public PlayerIdRegistry PlayerIdRegistry { private get; set; }
    [Inject] public MachineStateRegistry TowerStateService { private get; set; }
    [Inject] public TowerBuilder TowerBuilder { private get; set; }
    [Inject] public EntityLookup EntityLookup { private get; set; }
    [Inject] public RigidbodyRegistry RigidbodyRegistry { private get; set; }
    [Inject] public SessionState SessionState { private get; set; }
    [Inject] public ITargetLookup TargetLookup { private get; set; }
    [Inject] public ITeamInfo TeamInfo { private get; set; }
    [Inject] public FusionTowerSlots TowerSlotService { private get; set; }
    [Inject] public ServiceFactoryHost ServiceRequestFactory { private get; set; }
    [Inject] public EventBus GameEvents { private get; set; }
    [Inject] public TowerEffects TowerFxService { private get; set; }
    [Inject] public IPlayerIdentity PlayerIdProvider { private get; set; }

    public ICommand Inject(object data)
    {
        _spawnData = data as FusionTowerSpawnData;
        return this;
    }

    public void Execute()
    {
        RequestTowerModel();
    }

    void RequestTowerModel()
    {
        LoadTowerModelRequest request = ServiceRequestFactory.Create<LoadTowerModelRequest>();
        // Nothing spawns until this answer fires with the model bytes.
        request.SetAnswer(new ServiceAnswer<byte[]>(OnTowerModelLoaded));
        request.Execute();
    }

    void OnTowerModelLoaded(byte[] modelData)
    {
        TowerHealthSettings healthSettings = new TowerHealthSettings();
        healthSettings.baseHealth = _spawnData.baseHealth;
        healthSettings.maxHealthScale = _spawnData.maxHealthScale;
        healthSettings.neutralHealthScale = _spawnData.neutralHealthScale;

        // Each SpawnTower call builds its own MachineModel from the shared bytes, so the three
        // towers do not share a model instance.
        SpawnTower(VerticalSlot.top, modelData, healthSettings);
        SpawnTower(VerticalSlot.mid, modelData, healthSettings);
        SpawnTower(VerticalSlot.bot, modelData, healthSettings);
    }

    void SpawnTower(VerticalSlot lane, byte[] modelData, TowerHealthSettings healthSettings)
    {
        TowerBuildData buildData = new TowerBuildData();
        buildData.model = new MachineModel(modelData);

        TowerBuildResult buildResult = null;
        PlayerBodyNode body = null;

        // The lane's integer value indexes towerTeams, towerPositions and towerRotations and also
        // becomes the tower id, so each of these arrays needs an entry at every lane's value.
        int index = (int)lane;
        int team = _spawnData.towerTeams[index];

        buildData.bodies = new List<PlayerBodyNode>();
        buildData.index = index;

        // Build fills buildResult and body (and, through ref, buildData fields such as cubes). The
        // body is added afterwards, so bodies[0] is this tower's body, which RegisterTower and
        // PlaceTower rely on.
        TowerBuilder.Build(ref buildData, out buildResult, out body);

        buildData.bodies.Add(body);
        buildData.root = body.root;
        buildData.machineState = buildResult.machineState;
        buildData.root.SetActive(true);
        // The name is a looked-up prefix followed by the lane name.
        buildData.root.name = StringLookup.Get(1840114834) + lane.ToString();

        SetHealth(buildData.cubes, team == -1);
        RegisterTower(buildData, index, team);

        TowerSlotService.SetPosition(_spawnData.towerPositions[index], index);

        GameObject cubeObject = buildData.root.GetComponentInChildren<CubeInstance>().gameObject;
        Transform cubeTransform = cubeObject.transform;

        bool isLocalTeam = IsLocalTeam(team);
        // Neutral towers skip slot ownership, enemy effects and colour switching; isLocalTeam is
        // still computed and passed on in the state event.
        if (team != -1)
        {
            TowerSlotService.SetOwnedByLocalTeam(isLocalTeam, index);
            TowerFxService.SetEnemy(!isLocalTeam, buildData.root);

            CubeFusionTower fusionTower = cubeObject.GetComponent<CubeFusionTower>();
            fusionTower.SwitchColours(isLocalTeam);
        }

        PlaceTower(buildData, _spawnData.towerPositions[index], _spawnData.towerRotations[index], cubeTransform);

        // Published last, after registration and placement, so listeners find the tower fully set
        // up.
        TowerStateEvent stateEvent = new TowerStateEvent(index, team, isLocalTeam, TargetType.FusionTower, buildData, healthSettings);
        GameEvents.Publish(stateEvent);
    }

    bool IsLocalTeam(int team)
    {
        return PlayerIdProvider.GetTeamId() == team;
    }

    /// <summary>
    /// Every cube gets maxHealth = ceil(baseHealth × maxHealthScale). Neutral cubes start at
    /// ceil(baseHealth × neutralHealthScale), all others at full health. Example: base 1000, max
    /// scale 1.5 and neutral scale 0.5 give maxHealth 1500, with neutral health 500 and owned
    /// health 1500.
    /// </summary>
    void SetHealth(FasterList<EquipmentItem> cubes, bool isNeutral)
    {
        int baseHealth = _spawnData.baseHealth;
        float neutralHealthScale = _spawnData.neutralHealthScale;
        float maxHealthScale = _spawnData.maxHealthScale;

        for (int i = 0; i < cubes.Count; i++)
        {
            cubes[i].maxHealth = Mathf.CeilToInt(baseHealth * maxHealthScale);

            EquipmentItem cube = cubes[i];
            int health;
            if (isNeutral)
            {
                health = Mathf.CeilToInt(baseHealth * neutralHealthScale);
            }
            else
            {
                health = cubes[i].maxHealth;
            }
            cube.health = health;
        }
    }

    void RegisterTower(TowerBuildData buildData, int index, int team)
    {
        // The tower id equals the lane index, so every registry below stores the tower under the
        // same key.
        int towerId = index;

        PlayerIdRegistry.RegisterMachine(TargetType.FusionTower, index, towerId);
        PlayerIdRegistry.RegisterPlayer(TargetType.FusionTower, index, towerId);
        TowerStateService.Register(TargetType.FusionTower, towerId, buildData.machineState);
        EntityLookup.RegisterRoot(TargetType.FusionTower, towerId, buildData.root);
        RigidbodyRegistry.RegisterRigidbody(TargetType.FusionTower, towerId, buildData.bodies[0].rigidbody);
        TeamInfo.RegisterCollisionGrid(TargetType.FusionTower, towerId, buildData.collisionGrid);
        SessionState.AddTarget(TargetType.FusionTower, index);
        TargetLookup.RegisterTarget(TargetType.FusionTower, index, team);
    }

    /// <summary>
    /// Only the root transform of the first body is moved and rotated.
    /// </summary>
    void PlaceTower(TowerBuildData buildData, Vector3 position, Quaternion rotation, Transform cubeTransform)
    {
        Transform rootTransform = buildData.bodies[0].root.transform;
        rootTransform.position = position;
        rootTransform.rotation = rotation;
    }
}
