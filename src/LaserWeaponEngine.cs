/*
 * Handles laser weapon firing. Nodes arrive through Add, which subscribes to their
 * projectile-creation event and registers them by ID. When a weapon asks for a projectile, the
 * engine fires it through the injected ProjectileFactory and then triggers the weapon's
 * after-effects. A fire cost is reported only for weapons the local player owns.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

sealed class LaserWeaponEngine : INodeEngine<INode>, IEngine, INodesEngine
{
    readonly WeaponFiredObservable _weaponFiredObservable;
    /// <summary>
    /// Maps weapon node ID to node, so an event carrying only a weapon ID can find its node.
    /// </summary>
    readonly Dictionary<int, LaserWeaponShootingNode> _nodes = new Dictionary<int, LaserWeaponShootingNode>();

    public LaserWeaponEngine(WeaponFiredObservable weaponFiredObservable)
    {
        _weaponFiredObservable = weaponFiredObservable;
    }

    [Inject]
    internal ProjectileFactory ProjectileFactory { get; private set; }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserWeaponShootingNode) };
    }

    /// <summary>
    /// Subscribes before registering. Dictionary.Add throws if a node with the same ID is already
    /// present.
    /// </summary>
    public void Add(INode obj)
    {
        var node = obj as LaserWeaponShootingNode;
        node.projectileCreationComponent.createProjectile.observers += OnCreateProjectile;
        _nodes.Add(node.ID, node);
    }

    /// <summary>
    /// Detaches the handler and drops the ID, so the node gets no further projectile events.
    /// </summary>
    public void Remove(INode obj)
    {
        var node = obj as LaserWeaponShootingNode;
        node.projectileCreationComponent.createProjectile.observers -= OnCreateProjectile;
        _nodes.Remove(node.ID);
    }

    /// <summary>
    /// An ID with no registered node is ignored. The origin comes from the muzzle flash component
    /// and the direction from the event's component.
    /// </summary>
    void OnCreateProjectile(IProjectileCreationComponent component, int weaponId)
    {
        LaserWeaponShootingNode node;
        if (_nodes.TryGetValue(weaponId, out node))
        {
            Vector3 origin = MuzzleUtility.GetMuzzlePosition(node.muzzleFlashComponent);
            Vector3 direction = component.launchDirection;
            ProjectileFactory.FireProjectile(node, ref origin, ref direction);

            // Recoil, camera shake, muzzle flash and firing sound are each dispatched with the
            // weapon ID, after the projectile is fired.
            node.afterEffectsComponent.applyRecoil.Dispatch(ref weaponId);
            node.afterEffectsComponent.applyCamShake.Dispatch(ref weaponId);
            node.afterEffectsComponent.playMuzzleFlash.Dispatch(ref weaponId);
            node.afterEffectsComponent.playFiringSound.Dispatch(ref weaponId);

            // Only locally owned weapons send their fire cost to the shared fired observable.
            if (node.weaponOwner.weaponOwnedByMe)
            {
                float fireCost = node.weaponFireCostComponent.weaponFireCost;
                _weaponFiredObservable.Dispatch(ref fireCost);
            }
        }
    }
}
