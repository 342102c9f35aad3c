using Svelto.ES.Legacy;
using Svelto.Ticker;
using Svelto.IoC;

using UnityEngine;

using Simulation;

using System;
using System.Collections.Generic;

#region Code_H
/// <summary>
/// Tracks spawn times of bullet holes and smoke objects and destroys each once the component's
/// despawn delay has passed since it was added.
/// </summary>
sealed class ExpiringObjectEngine : EngineBase, IEngine, ITickable
{
#region Code_E

    void EngineBase.OnDependenciesInjected()
    {
        // Objects announced by the observable are stamped with the current time, which the
        // per-tick scan later compares against despawnDelay.
        _delayedDespawnObservable.AddListener(HandleDelayedDespawn);
    }

#endregion

#region Code_A

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IDelayedDespawnComponent) };
    }

    public void Add(IComponent component)
    {
        if (component is IDelayedDespawnComponent)
        {
            _delayedDespawnComponent = component as IDelayedDespawnComponent;
        }
    }

    public void Remove(IComponent component)
    {
        if (component is IDelayedDespawnComponent)
        {
            _delayedDespawnComponent = null;
        }
    }

    public void Tick(float deltaSec)
    {
        // Nothing is tracked before Add or after Remove.
        if (_delayedDespawnComponent == null)
        {
            return;
        }

        if (_delayedDespawnComponent.countdown > 0)
        {
            _delayedDespawnComponent.countdown = _delayedDespawnComponent.countdown - deltaSec;
        }

        HandleBulletHoleDespawns();
        HandleBulletSmokeDespawns();
    }

    private void HandleBulletHoleDespawns()
    {
        HandleDelayedDespawn(_delayedDespawnComponent.bulletHoleTimingList);
    }

    private void HandleBulletSmokeDespawns()
    {
        HandleDelayedDespawn(_delayedDespawnComponent.bulletSmokeTimingList);
    }

    /// <summary>
    /// Expired keys are gathered first and removed afterwards, because removing from a Dictionary
    /// while enumerating it invalidates the enumerator.
    /// </summary>
    private void HandleDelayedDespawn(Dictionary<GameObject, float> timingList)
    {
        if (timingList.Count > 0)
        {
            float currentTime = Time.time;
            Dictionary<GameObject, float>.Enumerator enumerator = timingList.GetEnumerator();

            while (enumerator.MoveNext())
            {
                KeyValuePair<GameObject, float> kvp = enumerator.Current;
                // Keys already destroyed elsewhere compare equal to null under Unity's operator
                // and are skipped, so they stay in the list and are never removed here.
                if (kvp.Key != null)
                {
                    float startTime = kvp.Value;

                    // For example, with despawnDelay 5 an object added at 12.0 is destroyed on the
                    // first tick where Time.time is 17.0 or later.
                    if (currentTime - startTime >= _delayedDespawnComponent.despawnDelay)
                    {
                        _remove.Add(kvp.Key);
                    }
                }
            }

            if (_remove.Count > 0)
            {
                for (int i = 0; i < _remove.Count; ++i)
                {
                    GameObject removeObj = _remove[i];
                    timingList.Remove(removeObj);
                    GameObject.Destroy(removeObj);
                }

                // The shared buffer is cleared so the next timing list starts with no leftover
                // entries.
                _remove.Clear();
            }
        }
    }

    private void HandleDelayedDespawn(GameObject target)
    {
        _delayedDespawnComponent.AddBulletObject(target, Time.time);
    }
#endregion

#region Code_B
    [Inject]
    private GameObjectPool gameObjectPool
    {
        get { return _gameObjectPool; }
        set { _gameObjectPool = value; }
    }

    [Inject]
    private INetworkBoltStateObservable networkBoltStateObservable
    {
        get
        { 
            return _networkBoltStateObservable;
        }
        set
        {
            _networkBoltStateObservable = value;
        }
    }

    [Inject]
    private INetworkDelayedDespawnObservable delayedDespawnObservable
    {
        get { return _delayedDespawnObservable; }
        set
        {
            _delayedDespawnObservable = value;
        }
    }

#endregion

#region Code_F
    IDelayedDespawnComponent _delayedDespawnComponent;
    GameObjectPool _gameObjectPool;

    INetworkBoltStateObservable _networkBoltStateObservable;
    INetworkDelayedDespawnObservable _delayedDespawnObservable;

    /// <summary>
    /// Reused scratch list so that a tick allocates nothing new.
    /// </summary>
    List<GameObject> _remove = new List<GameObject>();
#endregion
}
#endregion
