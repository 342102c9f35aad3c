using Svelto.DataStructures;

/// <summary>
/// What TowerBuilder hands back besides the body: the built machine's state, its cubes.
/// </summary>
internal sealed class TowerBuildResult
{
    public FasterList<EquipmentItem> machineState;
}
