using System;
using UnityEngine;

/// <summary>
/// Tells its listeners of each object that is to go after a delay.
/// </summary>
public sealed class NetworkDelayedDespawnObservable : INetworkDelayedDespawnObservable
{
    Action<GameObject> _listeners;

    public void AddListener(Action<GameObject> listener)
    {
        _listeners += listener;
    }

    public void Dispatch(GameObject despawning)
    {
        if (_listeners != null)
            _listeners(despawning);
    }
}
