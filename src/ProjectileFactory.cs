/*
 * Builds, pools and launches weapon projectiles. Each FireProjectile overload picks the enemy or
 * friendly prefab from the weapon owner and takes an instance from that weapon type's pool, keyed
 * by prefab name. It then activates the instance and sets its parameters. When a pool needs a new
 * instance, it calls one of the builder delegates made in the constructor. Those delegates read
 * the shared `_projectilePrefab` field, so the field must hold the right prefab before any Use or
 * Preallocate call. Preallocate fills the pools ahead of time with the same builders.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using Svelto.Factories;
using Svelto.IoC;
using Simulation;
using Simulation.Weapons.IonDistorter;

sealed class ProjectileFactory
{
    [Inject]
    public IGameObjectFactory GameObjectFactory { get; set; }

    [Inject]
    public LaserProjectileObjectPool LaserPool { get; set; }

    [Inject]
    public PlasmaProjectileObjectPool PlasmaPool { get; set; }

    [Inject]
    public AeroflakProjectileObjectPool AeroflakPool { get; set; }

    [Inject]
    public RocketLauncherProjectileObjectPool RocketLauncherPool { get; set; }

    [Inject]
    public Svelto.ES.UnityEnginesRoot EnginesRoot { get; set; }

    [Inject]
    public IonDistorterProjectileObjectPool IonDistorterPool { get; set; }

    /// <summary>
    /// Shared by every builder delegate and overwritten by each Fire or Preallocate call before the
    /// pool is asked for an instance.
    /// </summary>
    GameObject _projectilePrefab;

    readonly Func<LaserProjectileMonoBehaviour> _createLaserProjectile;
    readonly Func<PlasmaProjectileMonoBehaviour> _createPlasmaProjectile;
    readonly Func<AeroflakProjectileMonoBehaviour> _createAeroflakProjectile;
    readonly Func<RocketLauncherProjectileMonoBehaviour> _createRocketLauncherProjectile;
    readonly Func<IonDistorterProjectileMonoBehaviour> _createIonDistorterProjectile;

    /// <summary>
    /// The lambdas capture this and read the injected properties and `_projectilePrefab` only when
    /// invoked. So they can be built before injection, but they must not run before it.
    /// </summary>
    public ProjectileFactory()
    {
        _createLaserProjectile = () =>
        {
            // Clones the current prefab and registers the clone with the engines root as an entity
            // keyed by its instance ID.
            var projectile = GameObjectFactory.Build(_projectilePrefab);
            EnginesRoot.BuildEntity(projectile.GetInstanceID(), projectile);
            // Gives the clone the prefab's name, the same string these pools use as the key.
            projectile.name = _projectilePrefab.name;

            var laserProjectileMonoBehaviour = projectile.GetComponent<LaserProjectileMonoBehaviour>();
            // The added auto-recycle behaviour gets the laser pool and the prefab name, the pair
            // this factory uses to fetch it, along with the projectile script.
            var autoRecycleProjectileMonoBehaviourComponent =
                projectile.AddComponent<LaserProjectileAutoRecycleBehaviour>();
            autoRecycleProjectileMonoBehaviourComponent.SetPool(LaserPool, _projectilePrefab.name);
            autoRecycleProjectileMonoBehaviourComponent.SetScript(laserProjectileMonoBehaviour);

            return laserProjectileMonoBehaviour;
        };

        // Same steps as the laser builder, using the plasma script, plasma recycle behaviour and
        // plasma pool.
        _createPlasmaProjectile = () =>
        {
            var projectile = GameObjectFactory.Build(_projectilePrefab);
            EnginesRoot.BuildEntity(projectile.GetInstanceID(), projectile);
            projectile.name = _projectilePrefab.name;

            var plasmaProjectileMonoBehaviour = projectile.GetComponent<PlasmaProjectileMonoBehaviour>();
            var autoRecycleProjectileMonoBehaviourComponent =
                projectile.AddComponent<PlasmaProjectileAutoRecycleBehaviour>();
            autoRecycleProjectileMonoBehaviourComponent.SetPool(PlasmaPool, _projectilePrefab.name);
            autoRecycleProjectileMonoBehaviourComponent.SetScript(plasmaProjectileMonoBehaviour);

            return plasmaProjectileMonoBehaviour;
        };

        // Same steps as the laser builder, using the aeroflak script, recycle behaviour and pool.
        _createAeroflakProjectile = () =>
        {
            var projectile = GameObjectFactory.Build(_projectilePrefab);
            EnginesRoot.BuildEntity(projectile.GetInstanceID(), projectile);
            projectile.name = _projectilePrefab.name;

            var aeroflakProjectileMonoBehaviour = projectile.GetComponent<AeroflakProjectileMonoBehaviour>();
            var autoRecycleProjectileMonoBehaviourComponent =
                projectile.AddComponent<AeroflakProjectileAutoRecycleBehaviour>();
            autoRecycleProjectileMonoBehaviourComponent.SetPool(AeroflakPool, _projectilePrefab.name);
            autoRecycleProjectileMonoBehaviourComponent.SetScript(aeroflakProjectileMonoBehaviour);

            return aeroflakProjectileMonoBehaviour;
        };

        // Same steps as the laser builder, using the rocket launcher script, recycle behaviour and
        // pool.
        _createRocketLauncherProjectile = () =>
        {
            var projectile = GameObjectFactory.Build(_projectilePrefab);
            EnginesRoot.BuildEntity(projectile.GetInstanceID(), projectile);
            projectile.name = _projectilePrefab.name;

            var rocketLauncherProjectileMonoBehaviour = projectile.GetComponent<RocketLauncherProjectileMonoBehaviour>();
            var autoRecycleProjectileMonoBehaviourComponent =
                projectile.AddComponent<RocketLauncherProjectileAutoRecycleBehaviour>();
            autoRecycleProjectileMonoBehaviourComponent.SetPool(RocketLauncherPool,
                _projectilePrefab.name);
            autoRecycleProjectileMonoBehaviourComponent.SetScript(rocketLauncherProjectileMonoBehaviour);

            return rocketLauncherProjectileMonoBehaviour;
        };

        // Same steps as the laser builder, using the ion distorter script, recycle behaviour and
        // pool.
        _createIonDistorterProjectile = () =>
        {
            var projectile = GameObjectFactory.Build(_projectilePrefab);
            EnginesRoot.BuildEntity(projectile.GetInstanceID(), projectile);
            projectile.name = _projectilePrefab.name;

            var projectileMonoBehaviour = projectile.GetComponent<IonDistorterProjectileMonoBehaviour>();
            var autoRecycleProjectileMonoBehaviourComponent 
                = projectile.AddComponent<IonDistorterProjectileAutoRecycleBehaviour>();

            autoRecycleProjectileMonoBehaviourComponent.SetPool(IonDistorterPool, _projectilePrefab.name);
            autoRecycleProjectileMonoBehaviourComponent.SetScript(projectileMonoBehaviour);

            return projectileMonoBehaviour;
        };
    }

    /// <summary>
    /// Laser shots take a pooled laser projectile and set only the generic parameters.
    /// </summary>
    public void FireProjectile(LaserWeaponShootingNode weaponShootingNode, ref Vector3 origin, ref Vector3 direction)
    {
        if (weaponShootingNode.weaponOwner.isEnemy)
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefabEnemy;
        else
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefab;

        // If the pool must build, the laser builder clones the prefab just stored in
        // `_projectilePrefab`. That is why the field is assigned first.
        var projectile = LaserPool.Use(_projectilePrefab.name, _createLaserProjectile);
        projectile.gameObject.SetActive(true);
        projectile.SetGenericProjectileParamaters(weaponShootingNode, origin, direction);
    }

    /// <summary>
    /// Plasma shots also receive plasma-specific parameters from the node after the generic ones.
    /// </summary>
    public void FireProjectile(PlasmaWeaponShootingNode weaponShootingNode, ref Vector3 origin, ref Vector3 direction)
    {
        if (weaponShootingNode.weaponOwner.isEnemy)
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefabEnemy;
        else
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefab;

        var projectile = PlasmaPool.Use(_projectilePrefab.name, _createPlasmaProjectile);
        projectile.gameObject.SetActive(true);
        projectile.SetGenericProjectileParamaters(weaponShootingNode, origin, direction);
        projectile.SetProjectileParamaters(weaponShootingNode);
    }

    /// <summary>
    /// Aeroflak shots also receive aeroflak-specific parameters from the node after the generic
    /// ones.
    /// </summary>
    public void FireProjectile(AeroflakWeaponShootingNode weaponShootingNode, ref Vector3 origin, ref Vector3 direction)
    {
        if (weaponShootingNode.weaponOwner.isEnemy)
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefabEnemy;
        else
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefab;

        var projectile = AeroflakPool.Use(_projectilePrefab.name, _createAeroflakProjectile);
        projectile.gameObject.SetActive(true);
        projectile.SetGenericProjectileParamaters(weaponShootingNode, origin, direction);
        projectile.SetProjectileParamaters(weaponShootingNode);
    }

    /// <summary>
    /// The rocket node is taken by ref. The current lock-on data and the original camera transform
    /// are forwarded to the rocket-specific parameters.
    /// </summary>
    public void FireProjectile(ref RocketLauncherShootingNode weaponShootingNode,
        ref Vector3 origin,
        ref Vector3 direction,
        ref LockOnData currentLockOnData,
        Transform originalCameraTransform)
    {
        if (weaponShootingNode.weaponOwner.isEnemy)
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefabEnemy;
        else
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefab;

        var projectile = RocketLauncherPool.Use(_projectilePrefab.name, _createRocketLauncherProjectile);
        projectile.gameObject.SetActive(true);
        projectile.SetGenericProjectileParamaters(weaponShootingNode, origin, direction);
        projectile.SetProjectileParamaters(weaponShootingNode, currentLockOnData, originalCameraTransform);
    }

    /// <summary>
    /// Nano shots reuse the laser pool and laser builder, so they are laser projectile scripts with
    /// only the generic parameters.
    /// </summary>
    public void FireProjectile(NanoWeaponShootingNode weaponShootingNode, ref Vector3 origin, ref Vector3 direction)
    {
        if (weaponShootingNode.weaponOwner.isEnemy)
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefabEnemy;
        else
            _projectilePrefab = weaponShootingNode.projectilePrefabComponent.projectilePrefab;

        var projectile = LaserPool.Use(_projectilePrefab.name, _createLaserProjectile);
        projectile.gameObject.SetActive(true);
        projectile.SetGenericProjectileParamaters(weaponShootingNode, origin, direction);
    }

    /// <summary>
    /// Ion distorter shots also receive ion-specific parameters from the node.
    /// </summary>
    public void FireProjectile(IonDistorterShootingNode weaponNode, ref Vector3 origin, ref Vector3 direction)
    {
        if (weaponNode.weaponOwner.isEnemy)
            _projectilePrefab = weaponNode.projectilePrefabComponent.projectilePrefabEnemy;
        else
            _projectilePrefab = weaponNode.projectilePrefabComponent.projectilePrefab;

        var projectile = IonDistorterPool.Use(_projectilePrefab.name, _createIonDistorterProjectile);
        projectile.gameObject.SetActive(true);
        projectile.SetGenericProjectileParamaters(weaponNode, origin, direction);
        projectile.SetProjectileParameters(weaponNode);
    }

    /// <summary>
    /// The prefab is stored first, so every instance built here is a clone of it. Most pools
    /// receive 2 instances, rocket launcher and seeker share 10, and TeslaRam gets none.
    /// </summary>
    public void Preallocate(GameObject prefab, ItemCategory category)
    {
        _projectilePrefab = prefab;

        switch (category)
        {
            case ItemCategory.LaserCannon:
                LaserPool.Preallocate(_projectilePrefab.name, 2, _createLaserProjectile);
                break;
            // Rail guns share the laser pool and builder.
            case ItemCategory.RailGun:
                LaserPool.Preallocate(_projectilePrefab.name, 2, _createLaserProjectile);
                break;
            case ItemCategory.PlasmaCannon:
                PlasmaPool.Preallocate(_projectilePrefab.name, 2, _createPlasmaProjectile);
                break;
            // Nano beams share the laser pool, which matches the nano FireProjectile overload.
            case ItemCategory.NanoBeam:
                LaserPool.Preallocate(_projectilePrefab.name, 2, _createLaserProjectile);
                break;
            // TeslaRam has no projectile pool, so nothing is preallocated.
            case ItemCategory.TeslaRam:
                break;
            case ItemCategory.Aeroflak:
                AeroflakPool.Preallocate(_projectilePrefab.name, 2, _createAeroflakProjectile);
                break;
            case ItemCategory.RocketLauncher:  
            case ItemCategory.Seeker:  
                RocketLauncherPool.Preallocate(_projectilePrefab.name, 10, _createRocketLauncherProjectile);
                break;
            case ItemCategory.IonDistorter:
                IonDistorterPool.Preallocate(_projectilePrefab.name, 2,
                    _createIonDistorterProjectile);
                break;
            // Any category without a case here throws, including ones added to ItemCategory later.
            default:
                throw new ArgumentOutOfRangeException("category", category, null);
        }
    }
}
