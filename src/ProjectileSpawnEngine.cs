using System;
using System.Collections.Generic;
using Svelto.ES;

/// <summary>
/// The match's projectile spawn engine, added to the node engines root. When a weapon is about to
/// fire, it asks that weapon for a projectile launched along its aim, the muzzle's forward.
/// </summary>
sealed class ProjectileSpawnEngine : INodeEngine<INode>, IEngine, INodesEngine
{
    readonly Dictionary<int, ProjectileSpawnNode> _nodes = new Dictionary<int, ProjectileSpawnNode>();

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(ProjectileSpawnNode) };
    }

    public void Add(INode obj)
    {
        var node = obj as ProjectileSpawnNode;
        node.shootingComponent.shotIsGoingToBeFired.observers += OnShotIsGoingToBeFired;
        _nodes.Add(node.ID, node);
    }

    public void Remove(INode obj)
    {
        var node = obj as ProjectileSpawnNode;
        node.shootingComponent.shotIsGoingToBeFired.observers -= OnShotIsGoingToBeFired;
        _nodes.Remove(node.ID);
    }

    void OnShotIsGoingToBeFired(IShootingComponent shootingComponent, int weaponId)
    {
        ProjectileSpawnNode node;
        if (_nodes.TryGetValue(weaponId, out node))
        {
            node.projectileCreationComponent.launchDirection = node.muzzleFlashComponent.muzzleFlashLocation.forward;
            node.projectileCreationComponent.createProjectile.Dispatch(ref weaponId);
        }
    }
}
