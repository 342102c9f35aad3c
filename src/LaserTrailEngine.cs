using System;
using System.Collections.Generic;

using UnityEngine;

using Svelto.ES;
using Svelto.Ticker;

using Simulation;

/// <summary>
/// Resets each laser trail when its node is added and hides the projectile shortly after it is
/// reset.
/// </summary>
sealed class LaserTrailEngine : INodeEngine<INode>, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
        using (Dictionary<int, LaserProjectileTrailNode>.Enumerator nodeEnumerator = _nodeList.GetEnumerator())
        {
            while (nodeEnumerator.MoveNext())
            {
                LaserProjectileTrailNode node = nodeEnumerator.Current.Value;
                if (node != null)
                {
                    InitialReset(node);
                    HandleCountdownDisable(node);
                }
            }
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(LaserProjectileTrailNode) };
    }

    public void Add(INode node)
    {
        if (node is LaserProjectileTrailNode)
        {
            LaserProjectileTrailNode currentNode = node as LaserProjectileTrailNode;
            // Dictionary.Add throws if a node with the same ID is already tracked.
            _nodeList.Add(currentNode.ID, currentNode);
            IProjectileAliveComponent projectileActiveComp = currentNode.projectileAliveComponent;
            // Removal unsubscribes with the same handler, so no stale observers remain.
            projectileActiveComp.resetProjectile.observers += OnProjectileGetActive;

            currentNode.trailEffects.trailResetNeeded = true;
        }
    }

    public void Remove(INode node)
    {
        LaserProjectileTrailNode currentNode = node as LaserProjectileTrailNode;
        if (currentNode != null)
        {
            _nodeList.Remove(currentNode.ID);
            IProjectileAliveComponent projectileActiveComp = currentNode.projectileAliveComponent;
            projectileActiveComp.resetProjectile.observers -= OnProjectileGetActive;
        }
    }

    private void OnProjectileGetActive(IProjectileAliveComponent projectileActiveComp, int id)
    {
        // Throws if the id no longer has a node, for example after Remove.
        DisableWithCountdown(_nodeList[id]);
    }

    private void DisableGameObject(LaserProjectileTrailNode currentNode)
    {
        Transform transform = currentNode.transformComponent.T;
        transform.gameObject.SetActive(false);
    }

    private void DisableWithCountdown(LaserProjectileTrailNode currentNode)
    {
        ILaserProjectileTrailEffects trailComp = currentNode.trailEffects;
        // One second of countdown.
        trailComp.disableCountdown = 1;
    }

    private void InitialReset(LaserProjectileTrailNode currentNode)
    {
        TrailRenderer trailRenderer = currentNode.trailEffects.trailRenderer;

        // The reset spans two ticks: first time is set to -1 to clear the trail, then on the next
        // tick the default time is restored.
        if (currentNode.trailEffects.trailResetNeeded)
        {
            if (currentNode.trailEffects.trailRenderer.time == -1)
            {
                trailRenderer.time = currentNode.trailEffects.defaultTrailTime;
                currentNode.trailEffects.trailResetNeeded = false;
            }
            else
            {
                trailRenderer.time = -1;
            }
        }
    }

    private void HandleCountdownDisable(LaserProjectileTrailNode currentNode)
    {
        ILaserProjectileTrailEffects trailComp = currentNode.trailEffects;
        if (trailComp.disableCountdown > 0)
        {
            // The engine is ticked once a frame, so each tick subtracts the frame's time.
            trailComp.disableCountdown -= Time.deltaTime;
            if (trailComp.disableCountdown <= 0)
            {
                DisableGameObject(currentNode);
            }
        }
    }

    private Dictionary<int, LaserProjectileTrailNode> _nodeList = new Dictionary<int, LaserProjectileTrailNode>();
}
