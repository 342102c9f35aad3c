/*
 * Drives tesla ram weapons. Each physics tick puts every tesla back at its initial local pose. For
 * each active one it then prunes the target colliders and, while the target is valid, dispatches
 * fire-pressed for the owning machine. Shots arrive through the firing observer or a node's
 * shot-is-going-to-be-fired event, and both lead to TeslaRamFire. That path rechecks the target,
 * picks the nearest cube in range, computes damage and runs the command for the target type. It
 * then shows the beam and, for weapons owned locally, shakes the camera and dispatches the fire
 * cost. SetQueryEngine must supply the node database before ticks or events arrive.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class TeslaRamEngine : SingleManagedNodeEngine<TeslaRamNode>, EngineBase, IWaitForFrameworkDestruction, IQueryableNodeEngine, IPhysicallyTickable
{
    #region Constructor and initialization injection

    public TeslaRamEngine(WeaponFiredObservable machineFired, FirePressedObservable firePressed, FiringObserver firingObserver)
    {
        _firePressed = firePressed;
        _machineFired = machineFired;
        _firingObserver = firingObserver;

        // On removal a new delegate is passed; it compares equal to this one because both wrap the
        // same method on the same instance.
        _firingObserver.AddAction(new Action<FiringInfo>(OnWeaponFiring));
    }

    void EngineBase.OnDependenciesInjected()
    {
        // Built once after injection and reused for every hit of their target type.
        _playerTargetCommand = InjectionFactory.Build<TeslaRamPlayerTargetCommand>();
        _baseTargetCommand = InjectionFactory.Build<TeslaRamBaseTargetCommand>();
        _fusionTowerTargetCommand = InjectionFactory.Build<TeslaRamFusionTowerTargetCommand>();

        // The disconnect listener is added here once and again for each node in Add. It is removed
        // once per node in Remove and once on framework destruction.
        PlayerEvents.AddPlayerDisconnectedListener(OnPlayerDisconnect);
        ItemEvents.AddWeaponSelectedListener(OnNewWeapon);
        ItemEvents.AddWeaponChangedListener(OnNewWeapon);
    }

    /// <summary>
    /// Every tick and query below reads nodes through this database.
    /// </summary>
    public void SetQueryEngine(IEngineNodeDB nodesDB)
    {
        _engineNodeDB = nodesDB;
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        PlayerEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnect);
        ItemEvents.RemoveWeaponSelectedListener(OnNewWeapon);
        ItemEvents.RemoveWeaponChangedListener(OnNewWeapon);
        _firingObserver.RemoveAction(new Action<FiringInfo>(OnWeaponFiring));
    }

    #endregion

    #region IEngine World Overrides

    protected override void Add(TeslaRamNode node)
    {
        node.shootingComponent.shotIsGoingToBeFired.observers += OnTeslaNodeShotIsGoingToBeFired;
        PlayerEvents.AddPlayerDisconnectedListener(OnPlayerDisconnect);
    }

    protected override void Remove(TeslaRamNode node)
    {
        node.shootingComponent.shotIsGoingToBeFired.observers -= OnTeslaNodeShotIsGoingToBeFired;
        PlayerEvents.RemovePlayerDisconnectedListener(OnPlayerDisconnect);
    }

    #endregion

    #region IPhysicallyTickableEngine Implementation

    void IPhysicallyTickable.PhysicsTick(float deltaTime)
    {
        var teslaRamNodes = _engineNodeDB.QueryNodes<TeslaRamNode>();

        for (int i = 0; i < teslaRamNodes.Count; ++i)
        {
            TeslaRamNode teslaRamNode = teslaRamNodes[i] as TeslaRamNode;
            Transform t = teslaRamNode.transformComponent.T;
            IInitialTeslaPositionComponent teslaPosComponent = teslaRamNode.teslaPosComponent;

            // The pose is reset before the activity check, so inactive tesla rams are also held at
            // their initial position.
            t.localPosition = teslaPosComponent.initialPosition;
            t.localRotation = teslaPosComponent.initialRotation;

            if (teslaRamNode.weaponActiveComponent.active == false)
                continue;

            var teslaTargetComponent = teslaRamNode.teslaTargetComponent;
            // Pruning may clear hasTarget, so it runs before hasTarget is read.
            SanitizeTargetCollider(teslaTargetComponent);

            if (teslaTargetComponent.hasTarget)
            {
                if (TargetValidator.IsTargetValid(teslaTargetComponent.targetType, teslaTargetComponent.playerId))
                {
                    int machineId = teslaRamNode.weaponOwnerComponent.machineId;
                    // This only requests a shot for the owning machine; damage happens later, when
                    // the shot comes back through OnWeaponFiring or
                    // OnTeslaNodeShotIsGoingToBeFired.
                    _firePressed.Dispatch(ref machineId);
                }
                else
                {
                    // Both the flag and the colliders are cleared, so a later TeslaRamFire finds
                    // no colliders and does nothing.
                    teslaTargetComponent.hasTarget = false;
                    teslaTargetComponent.targetColliders.Clear();
                }
            }
        }
    }

    #endregion

    #region Injections

    [Inject] internal CubeDamageCalculator DamageCalculator { get; private set; }
    [Inject] internal ITeamInfo CollisionGrids { get; private set; }
    [Inject] internal RigidbodyRegistry TargetBodyProvider { get; private set; }
    [Inject] internal CommandBuilder InjectionFactory { get; private set; }
    [Inject] internal SessionState TargetValidator { get; private set; }
    [Inject] internal GameEventRegistry PlayerEvents { private get; set; }
    [Inject] internal ItemRegistry ItemEvents { get; set; }
    [Inject] internal CameraShakeNotifier CameraShakeService { get; set; }
    [Inject] internal UniqueIdProvider IdProvider { get; private set; }

    #endregion

    #region Engine Setup

    /// <summary>
    /// Drops colliders that are on the ignore layer or inactive in the hierarchy.
    /// UnorderredRemoveAt refills slot i, so --i checks that slot again. hasTarget is cleared
    /// inside the loop once the list empties, so a list that is already empty on entry leaves the
    /// flag as it is.
    /// </summary>
    void SanitizeTargetCollider(ITeslaTargetComponent teslaTargetComponent)
    {
        for (int i = 0; i < teslaTargetComponent.targetColliders.Count; i++)
        {
            GameObject targetObject = teslaTargetComponent.targetColliders[i].gameObject;
            if (targetObject.layer == Layers.IGNORETIBERIUMCLICK || targetObject.activeInHierarchy == false)
            {
                teslaTargetComponent.targetColliders.UnorderredRemoveAt(i);
                --i;
            }

            if (teslaTargetComponent.targetColliders.Count <= 0)
            {
                teslaTargetComponent.hasTarget = false;
            }
        }
    }

    void OnWeaponFiring(FiringInfo firingInfo)
    {
        TeslaRamFire(firingInfo.weaponId);
    }

    private void OnTeslaNodeShotIsGoingToBeFired(IShootingComponent shootingComponent, int weaponId)
    {
        TeslaRamFire(weaponId);
    }

    /// <summary>
    /// For every tesla node on the machine, dispatches the enable effect if the selected descriptor
    /// matches the node's item and the disable effect otherwise, so switching weapons turns tesla
    /// effects off.
    /// </summary>
    void OnNewWeapon(int machineId, IItemDescriptor descriptor)
    {
        var teslaRamNodes = _engineNodeDB.QueryIndexableNodes<TeslaRamNode>();

        var enumerator = teslaRamNodes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TeslaRamNode node          = enumerator.Current.Value as TeslaRamNode;
            if (node.weaponOwnerComponent.machineId == machineId)
            {
                ITeslaEffectComponent effectComponent = node.effectComponent;
                int nodeId = node.ID;
                if (descriptor.Equals(node.itemDescriptorComponent.itemDescriptor))
                {
                    effectComponent.teslaEnabled.Dispatch(ref nodeId);
                }
                else
                {
                    effectComponent.teslaDisabled.Dispatch(ref nodeId);
                }
            }
        }
    }

    /// <summary>
    /// Clears the target of every node locked onto the disconnecting player, so no further shots
    /// are aimed at it.
    /// </summary>
    void OnPlayerDisconnect(int playerId, int machineId)
    {
        var teslaRamNodes = _engineNodeDB.QueryIndexableNodes<TeslaRamNode>();

        var enumerator = teslaRamNodes.GetEnumerator();
        while (enumerator.MoveNext())
        {
            TeslaRamNode node          = enumerator.Current.Value as TeslaRamNode;
            ITeslaTargetComponent teslaTargetComponent = node.teslaTargetComponent;

            if (teslaTargetComponent.hasTarget && teslaTargetComponent.playerId == playerId)
            {
                teslaTargetComponent.hasTarget = false;
                if (teslaTargetComponent.targetColliders.Count > 0)
                {
                    teslaTargetComponent.targetColliders.Clear();
                }
            }
        }
    }

    #endregion
    #region Shooting

    /// <summary>
    /// The weapon id doubles as the node id; if no node matches or it has no target colliders,
    /// nothing happens.
    /// </summary>
    void TeslaRamFire(int weaponId)
    {
        TeslaRamNode teslaRamNode;
        if (_engineNodeDB.QueryNode(weaponId, out teslaRamNode))
        {
            if (teslaRamNode.teslaTargetComponent.targetColliders.Count > 0)
            {
                ExecuteFire(teslaRamNode);
            }
        }
    }

    void ExecuteFire(TeslaRamNode teslaRamNode)
    {
        ITeslaTargetComponent targetComponent = teslaRamNode.teslaTargetComponent;

        // The target is checked again at fire time because it may have become invalid since the
        // tick that requested the shot.
        if (TargetValidator.IsTargetValid(targetComponent.targetType, targetComponent.playerId))
        {
            ExecuteFire(teslaRamNode, targetComponent);
        }
        else
        {
            targetComponent.hasTarget = false;
            targetComponent.targetColliders.Clear();
        }
    }

    void ExecuteFire(TeslaRamNode teslaRamNode, ITeslaTargetComponent teslaTargetComponent)
    {
        Vector3 teslaPos = teslaRamNode.transformComponent.T.position;
        IWeaponOwnerComponent ownerComponent = teslaRamNode.weaponOwnerComponent;
        CollisionGrid targetMachine = CollisionGrids.GetCollisionGrid(teslaTargetComponent.targetType, teslaTargetComponent.machineId);
        Rigidbody targetRigidBody = TargetBodyProvider.GetRigidbody(teslaTargetComponent.targetType, teslaTargetComponent.machineId);
        EquipmentItem cube = GetTargetCube(teslaPos, targetRigidBody, targetMachine, teslaTargetComponent.targetType);

        // No active cube within range means no damage, beam or camera shake.
        if (cube == null)
            return;

        Deal(teslaRamNode, teslaTargetComponent.machineId, cube, teslaTargetComponent.hitPoint, targetMachine, targetRigidBody, teslaTargetComponent.targetType);
        // targetIsOwner is true when the target's player id equals the weapon owner's id.
        ShowBeam(teslaRamNode, teslaPos, Quaternion.identity, teslaTargetComponent.targetType, teslaTargetComponent.playerId == ownerComponent.ownerId, ownerComponent.weaponOwnedByMe, targetRigidBody);

        // Camera shake and the fire-cost dispatch happen only for weapons owned locally.
        if (ownerComponent.weaponOwnedByMe)
        {
            StartCameraShake(teslaRamNode.cameraShakeComponent);
            float fireCost = teslaRamNode.weaponFireCostComponent.weaponFireCost;
            _machineFired.Dispatch(ref fireCost);
            CameraShakeService.Trigger(false, true);
        }
    }

    void Deal(TeslaRamNode teslaRamNode, int targetId, EquipmentItem cube, Vector3 hitPoint, CollisionGrid machine, Rigidbody targetRigidBody, TargetType targetType)
    {
        IProjectileDamageStatsComponent damageStatsComponent = teslaRamNode.damageStatsComponent;
        ICubePositionComponent cubePositionComponent = teslaRamNode.cubePositionComponent;
        // The damage map lists the cubes the calculator damages around the chosen cube; it is
        // turned into a CubeDamage list, and no command runs when that list is empty.
        Dictionary<EquipmentItem, int> damageDic = DamageCalculator.GetCubesDamage(cube, damageStatsComponent.damage, damageStatsComponent, machine, targetRigidBody, targetType);

        var cubes = new List<CubeDamage>();

        DamageCalculator.CollectCubesInExplosion(targetId, damageDic, ref cubes, targetType, machine);

        if (cubes.Count > 0)
        {
            // One shared signal object is overwritten on every shot, with a fresh id from
            // IdProvider, so commands see only the current shot's data.
            _laserSignalData.Set(
                                 cubePositionComponent.position,
                                 hitPoint,
                                 Vector3.zero,
                                 Vector3.zero,
                                 teslaRamNode.weaponOwnerComponent.machineId,
                                 teslaRamNode.itemDescriptorComponent.itemDescriptor,
                                 cubes,
                                 IdProvider.NextId());

            CreateTargetCommand(targetType, _laserSignalData);
        }
    }

    void CreateTargetCommand(TargetType targetType, TeslaRamLaserSignalData signalData)
    {
        // Target types other than these three get no command.
        if(targetType == TargetType.Player)
        {
            _playerTargetCommand.Inject(signalData).Execute();
        }
        else if(targetType == TargetType.TeamBase)
        {
            _baseTargetCommand.Inject(signalData).Execute();
        }
        else if(targetType == TargetType.FusionTower)
        {
            _fusionTowerTargetCommand.Inject(signalData).Execute();
        }
    }

    /// <summary>
    /// Moves each active cube's top position from grid to world space (rotation, then position) and
    /// keeps the nearest one with squared distance under 100. It returns early once a later cube is
    /// closer than 4 squared. Example: squared distances 50, 30 and 3 pick 50, then 30, then return
    /// at 3. The first accepted cube never triggers the early return.
    /// </summary>
    EquipmentItem GetTargetCube(Vector3 originPos, Rigidbody targetRigidBody, CollisionGrid targetMachine, TargetType targetType)
    {
        EquipmentItem targetCube = null;
        float shortestDistanceSqrd = float.MaxValue;
        HashSet<EquipmentItem> cubes = targetMachine.GetActiveCubes();

        foreach (EquipmentItem c in cubes)
        {
            Vector3 targetPos    = SweepMath.GetCubeTopPosition(c.gridPosition, targetType);
            targetPos = targetRigidBody.rotation * targetPos;
            targetPos += targetRigidBody.position;
            float distanceSquared = (targetPos - originPos).sqrMagnitude;
            if (targetCube == null && distanceSquared < 100f)
            {
                targetCube = c;
                shortestDistanceSqrd = distanceSquared;
            }
            else if (targetCube != null && (distanceSquared < shortestDistanceSqrd) && (distanceSquared < 100f))
            {
                targetCube = c;
                shortestDistanceSqrd = distanceSquared;
                if (shortestDistanceSqrd < 4f)
                {
                    return targetCube;
                }
            }
        }

        return targetCube;
    }

    void ShowBeam(TeslaRamNode teslaRamNode, Vector3 position, Quaternion rotation, TargetType targetType, bool targetIsOwner, bool ownedByMe, Rigidbody targetRigidBody)
    {
        HitInfo hitInfo = new HitInfo(targetType, teslaRamNode.itemDescriptorComponent.itemDescriptor, teslaRamNode.weaponOwnerComponent.isEnemy, true, false, position, rotation, Vector3.up, false, targetIsOwner, ownedByMe, targetRigidBody != null, null, true);

        // Bases and fusion towers also get the hitProtonium dispatch, before the hitEnemy dispatch
        // that every target gets.
        if (targetType == TargetType.TeamBase || targetType == TargetType.FusionTower)
        {
            teslaRamNode.hitSomethingComponent.hitProtonium.Dispatch(ref hitInfo);
        }

        teslaRamNode.hitSomethingComponent.hitEnemy.Dispatch(ref hitInfo);
    }

    void StartCameraShake(ICameraShakeComponent cameraShakeComponent)
    {
        CameraShake cameraShake = cameraShakeComponent.cameraShake;
        if (cameraShake != null)
        {
            // Clamped to 0–10.1 for duration and 0–15 for magnitude; a configured magnitude of 20
            // shakes at 15.
            float duration = Mathf.Clamp(cameraShakeComponent.cameraShakeDuration, 0f, 10.1f);
            float magnitude = Mathf.Clamp(cameraShakeComponent.cameraShakeMagnitude, 0f, 15f);
            cameraShake.StartShake(duration, magnitude);
        }
    }

    #endregion

    IEngineNodeDB _engineNodeDB;
    readonly FirePressedObservable _firePressed;
    readonly WeaponFiredObservable _machineFired;
    readonly FiringObserver _firingObserver;

    TeslaRamPlayerTargetCommand _playerTargetCommand;
    TeslaRamBaseTargetCommand _baseTargetCommand;
    TeslaRamFusionTowerTargetCommand _fusionTowerTargetCommand;

    /// <summary>
    /// The single instance reused by Deal for every shot.
    /// </summary>
    readonly TeslaRamLaserSignalData _laserSignalData = new TeslaRamLaserSignalData();
}
