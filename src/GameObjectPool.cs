using System;
using System.Collections.Generic;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Pools of game objects by name. An object made through AddRecycleOnDisableForGameObject goes
/// back to its prefab's pool whenever it is disabled.
/// </summary>
sealed class GameObjectPool
{
    readonly Dictionary<string, Stack<GameObject>> _pools = new Dictionary<string, Stack<GameObject>>();

    [Inject] internal IGameObjectFactory GameObjectFactory { private get; set; }

    /// <summary>
    /// Fills the pool with count objects from onEmpty, disabled.
    /// </summary>
    public void Preallocate(string poolName, int count, Func<GameObject> onEmpty)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject pooled = onEmpty();
            pooled.SetActive(false);
            Recycle(poolName, pooled);
        }
    }

    /// <summary>
    /// A pooled object, or a new one from onEmpty when the pool has none. Pooled objects come back
    /// disabled.
    /// </summary>
    public GameObject Use(string poolName, Func<GameObject> onEmpty)
    {
        Stack<GameObject> pool;
        if (_pools.TryGetValue(poolName, out pool))
        {
            while (pool.Count > 0)
            {
                GameObject pooled = pool.Pop();
                // Destroyed objects went back on disable too; they are skipped.
                if (pooled != null)
                {
                    return pooled;
                }
            }
        }
        return onEmpty();
    }

    /// <summary>
    /// Makes a copy of the prefab (or uses the object itself when instantiate is false) that
    /// returns to the pool named after the prefab when it is disabled.
    /// </summary>
    public GameObject AddRecycleOnDisableForGameObject(GameObject prefab, bool instantiate, bool startInactive)
    {
        GameObject gameObject = instantiate ? GameObjectFactory.Build(prefab) : prefab;
        // Disabled before the recycler is added, so a new object is not pooled at once.
        if (startInactive)
        {
            gameObject.SetActive(false);
        }
        RecycleOnDisable recycler = gameObject.AddComponent<RecycleOnDisable>();
        recycler.pool = this;
        recycler.poolName = prefab.name;
        return gameObject;
    }

    void Recycle(string poolName, GameObject gameObject)
    {
        if (!_pools.ContainsKey(poolName))
        {
            _pools[poolName] = new Stack<GameObject>();
        }
        if (!_pools[poolName].Contains(gameObject))
        {
            _pools[poolName].Push(gameObject);
        }
    }

    sealed class RecycleOnDisable : MonoBehaviour
    {
        internal GameObjectPool pool;
        internal string poolName;

        void OnDisable()
        {
            pool.Recycle(poolName, gameObject);
        }
    }
}
