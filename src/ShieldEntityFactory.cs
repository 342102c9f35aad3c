/*
 * Hands out pooled shield entities by prefab name and builds new ones when the pool needs them.
 * Acquire and Preallocate store the name in a field before calling the pool, and Construct reads
 * that field, so the name must be set before the pool calls back.
 */
using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class ShieldEntityFactory
{
    private readonly Func<Simulation.ShieldEntity> _constructor;
    string _prefabName;

    public ShieldEntityFactory()
    {
        // The same delegate instance is passed to the pool on every call.
        _constructor = Construct;
    }

    [Inject]
    public Svelto.Factories.IGameObjectFactory GameObjectFactory { get; set; }

    [Inject]
    public ObjectPool ShieldPool { get; set; }

    [Inject]
    public Svelto.ES.UnityEnginesRoot EnginesRoot { get; set; }

    public Simulation.ShieldEntity Acquire(string prefabName)
    {
        _prefabName = prefabName;
        return ShieldPool.Use(_prefabName, _constructor);
    }

    public void Preallocate(string prefabName, int numOfPreallocatedObjects)
    {
        _prefabName = prefabName;

        ShieldPool.Preallocate(_prefabName, numOfPreallocatedObjects, _constructor);
    }

    private Simulation.ShieldEntity Construct()
    {
        var go = GameObjectFactory.Build(_prefabName);

        // The entity is keyed by the object's instance ID, and the object is then deactivated so
        // it stays hidden while pooled.
        EnginesRoot.BuildEntity(go.GetInstanceID(), go);

        go.SetActive(false);

        return go.GetComponent<Simulation.ShieldEntity>();
    }
}
