using UnityEngine;

/// <summary>
/// What a weapon's aim ray found: target point, aim point, whether it hit, and the body hit.
/// </summary>
internal sealed class FrameInfo
{
    public Vector3 targetPoint;
    public Vector3 aimPoint;
    public bool hitSomething;
    public Rigidbody targetRigidbody;
}
