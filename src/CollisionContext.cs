using UnityEngine;

/// <summary>
/// The space a collision tree is built in; merge costs are measured against its bounds.
/// </summary>
internal sealed class CollisionContext
{
    public Bounds bounds;

    public CollisionContext(Bounds bounds)
    {
        this.bounds = bounds;
    }
}
