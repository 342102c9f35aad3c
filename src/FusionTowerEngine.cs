/*
 * Reacts to fusion-tower events. It hides the three tower objects of each FusionTowerData when
 * that data becomes ready, and it attaches a base building to each spawned fusion tower. On each
 * tower destruction it compares per-team tower counts with the previous ones to drive
 * TowerController. Team ids come from player spawns, so the counts only make sense once those
 * spawns have arrived. SetGameObjectFactory has to run before any tower spawn event, since
 * CreateBase builds the base through that factory.
 */
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

sealed class FusionTowerEngine : EngineBase, IEngine
{
    [Inject]
    internal EventBus GameEvents { private get; set; }
    [Inject]
    internal ITargetLookup TargetRegistry { private get; set; }
    [Inject]
    internal TowerController TowerController { private get; set; }

    /// <summary>
    /// Set from player spawns: the local player's team goes here and any other player's team goes
    /// to enemyTeamId, with the last such spawn winning.
    /// </summary>
    int playerTeamId;
    /// <summary>
    /// Counts from the previous fusion-tower destruction; both start at zero.
    /// </summary>
    int lastKnownPlayerTowerNumber;
    int lastKnownEnemyTowerNumber;
    int enemyTeamId;

    IGameObjectFactory _gameObjectFactory;

    void EngineBase.OnDependenciesInjected()
    {
        GameEvents.AddTowerDestroyedListener(OnTowerDestroyed);
        GameEvents.AddPlayerSpawnedListener(OnPlayerSpawned);
        GameEvents.AddTowerSpawnedListener(OnBaseSpawned);
    }

    void OnPlayerSpawned(PlayerSpawnInfo spawnInfo)
    {
        if (TargetRegistry.IsLocalTarget(TargetType.Player, spawnInfo.playerId))
            playerTeamId = spawnInfo.teamId;
        else
            enemyTeamId = spawnInfo.teamId;
    }

    void OnTowerDestroyed(TowerStateEvent towerEvent)
    {
        if (towerEvent.targetType != TargetType.FusionTower)
            return;

        int playerTowers = TargetRegistry.GetTargetCount(TargetType.FusionTower, playerTeamId);
        int enemyTowers = TargetRegistry.GetTargetCount(TargetType.FusionTower, enemyTeamId);
        // True when the total for both teams differs from the previous total; for example,
        // previous 2 and 1 against current 1 and 1 gives 3 versus 2, so true.
        bool towerCountChanged = playerTowers + enemyTowers != lastKnownPlayerTowerNumber + lastKnownEnemyTowerNumber;

        TowerController.TowerDestroyed(towerEvent.towerId, TargetRegistry.GetOwnerTeam(towerEvent.ownerId), towerCountChanged);

        // Only one branch runs: a player gain, a player loss, or an enemy gain; an enemy loss on
        // its own changes only the stored counts.
        if (playerTowers > lastKnownPlayerTowerNumber)
        {
            TowerController.UpdateTowerCount(playerTowers, true);
            TowerController.UpdateTowerLevel(playerTowers, true);
        }
        else if (playerTowers < lastKnownPlayerTowerNumber)
        {
            // On a loss the previous count is passed, not the new one; in the example above that
            // is 2 with false.
            TowerController.UpdateTowerCount(lastKnownPlayerTowerNumber, false);
            TowerController.UpdateTowerLevel(lastKnownPlayerTowerNumber, false);
        }
        else if (enemyTowers > lastKnownEnemyTowerNumber)
        {
            TowerController.UpdateTowerLevel(1, true);
        }

        // Stored after every fusion-tower destruction so the next comparison is against these
        // values.
        lastKnownPlayerTowerNumber = playerTowers;
        lastKnownEnemyTowerNumber = enemyTowers;
    }

    void OnBaseSpawned(TowerStateEvent towerEvent)
    {
        if (towerEvent.targetType != TargetType.FusionTower)
            return;

        // Only the first body's root is used as the parent for the base.
        CreateBase(towerEvent.tower.bodies[0].root.transform);
    }

    public System.Type[] AcceptedComponents()
    {
        return new System.Type[]
        {
            typeof(FusionTowerData)
        };
    }

    public void SetGameObjectFactory(IGameObjectFactory factory)
    {
        _gameObjectFactory = factory;
    }

    public void Add(IComponent component)
    {
        if (component is FusionTowerData)
        {
            FusionTowerData fusionTowerData = component as FusionTowerData;
            // Tower visibility is changed only once the data reports ready, not when it is added.
            fusionTowerData.OnReady += OnFusionTowerDataReady;
        }
    }

    void OnFusionTowerDataReady(IComponent obj)
    {
        FusionTowerData fusionTowerData = obj as FusionTowerData;
        fusionTowerData.topTower.gameObject.SetActive(false);
        fusionTowerData.midTower.gameObject.SetActive(false);
        fusionTowerData.botTower.gameObject.SetActive(false);
    }

    public void Remove(IComponent component)
    {}

    void CreateBase(Transform parentTransform)
    {
        // Requires SetGameObjectFactory to have been called first.
        var baseBuilding = _gameObjectFactory.Build(StringLookup.Get(1839989283));

        Transform baseTransform = baseBuilding.transform;
        // Parented under the tower body with zero local rotation, so it turns with the body.
        baseTransform.parent = parentTransform;
        baseTransform.localRotation = Quaternion.identity;


        // Searches the body and its children; without a CubeCentrePosition the error is logged and
        // the base keeps its current position.
        CubeCentrePosition centrePosition = parentTransform.GetComponentInChildren<CubeCentrePosition>();

        if (centrePosition == null)
        {
            Debug.LogError(StringLookup.Get(1839989304) + parentTransform, parentTransform);
        }
        else
        {
            baseTransform.position = centrePosition.transform.position;
        }
    }
}
