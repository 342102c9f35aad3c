using System;
using UnityEngine;

/// <summary>
/// Tells its listeners of each object that is to go after a delay.
/// </summary>
public interface INetworkDelayedDespawnObservable
{
    void AddListener(Action<GameObject> listener);
}
