using UnityEngine;

/// <summary>
/// The local pose a tesla ram returns to.
/// </summary>
public interface IInitialTeslaPositionComponent
{
    Vector3 initialPosition { get; }
    Quaternion initialRotation { get; }
}
