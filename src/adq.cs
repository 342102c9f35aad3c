/// <summary>
/// Layers and raycast masks of the battle scene.
/// </summary>
static class adq
{
    const int GroundLayer = 8;
    const int MachineLayer = 9;

    /// <summary>
    /// The layer of a machine that does not block sight of itself.
    /// </summary>
    public const int msx = 10;

    /// <summary>
    /// What counts as ground under a machine.
    /// </summary>
    public const int mtf = 1 << GroundLayer;

    /// <summary>
    /// What a lock-on ray can hit: ground and machines.
    /// </summary>
    public const int mtl = (1 << GroundLayer) | (1 << MachineLayer) | (1 << msx);
}
