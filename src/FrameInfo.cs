using UnityEngine;

/// <summary>
/// What a weapon's aim ray found: target point, aim point, whether it hit, and the body hit.
/// </summary>
internal sealed class FrameInfo
{
    public Vector3 qbt;
    public Vector3 qbu;
    public bool qbv;
    public Rigidbody qbw;
}
