using UnityEngine;

/// <summary>
/// A point where a cube connects to its neighbours, as an offset in cells from the cube's own
/// cell before the cube is rotated.
/// </summary>
public sealed class ConnectionPoint
{
    public Vector3 offset;

    public ConnectionPoint(Vector3 offset)
    {
        this.offset = offset;
    }
}
