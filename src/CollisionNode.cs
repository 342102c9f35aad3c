using UnityEngine;

/// <summary>
/// A node of a collision tree: its box, the volume its parts fill, and whether it may be merged.
/// </summary>
internal sealed class CollisionNode
{
    public CollisionNode(Bounds bounds, float volume, bool isLocked)
    {
        Bounds = bounds;
        Volume = volume;
        IsLocked = isLocked;
    }

    public Bounds Bounds { get; private set; }

    public float Volume { get; private set; }

    /// <summary>
    /// A locked node takes part in no merge.
    /// </summary>
    public bool IsLocked { get; private set; }
}
