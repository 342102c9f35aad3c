/// <summary>
/// The kind of target an object's layer marks. The machine layers are the layers of adq.mtl that
/// are not ground.
/// </summary>
static class bzu
{
    public static TargetType adgs(int layer)
    {
        return ((adq.mtl & ~adq.mtf) & (1 << layer)) != 0 ? TargetType.Player : TargetType.None;
    }
}
