/// <summary>
/// The kind of target an object's layer marks. The machine layers are the layers of
/// Layers.LockOnMask that are not ground.
/// </summary>
static class TargetLayers
{
    public static TargetType GetTargetType(int layer)
    {
        return ((Layers.LockOnMask & ~Layers.GroundMask) & (1 << layer)) != 0 ? TargetType.Player : TargetType.None;
    }
}
