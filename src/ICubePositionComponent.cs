using UnityEngine;

/// <summary>
/// Where a weapon's cube sits on its machine.
/// </summary>
public interface ICubePositionComponent
{
    Vector3 position { get; }
}
