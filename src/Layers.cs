/// <summary>
/// Layers and raycast masks of the battle scene.
/// </summary>
static class Layers
{
    const int GroundLayer = 8;
    const int MachineLayer = 9;

    /// <summary>
    /// The layer of a machine that does not block sight of itself.
    /// </summary>
    public const int UnoccludedMachineLayer = 10;

    /// <summary>
    /// Objects that clicks and the tesla ram pass through.
    /// </summary>
    public const int IGNORETIBERIUMCLICK = 11;

    /// <summary>
    /// What counts as ground under a machine.
    /// </summary>
    public const int GroundMask = 1 << GroundLayer;

    /// <summary>
    /// What a lock-on ray can hit: ground and machines.
    /// </summary>
    public const int LockOnMask = (1 << GroundLayer) | (1 << MachineLayer) | (1 << UnoccludedMachineLayer);
}
