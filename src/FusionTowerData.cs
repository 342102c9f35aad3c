using System;
using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// A fusion tower's three sub-towers; OnReady fires when the tower starts.
/// </summary>
internal sealed class FusionTowerData : MonoBehaviour, IComponent
{
    public Transform topTower;
    public Transform midTower;
    public Transform botTower;

    public event Action<IComponent> OnReady;

    void Start()
    {
        if (OnReady != null)
            OnReady(this);
    }
}
