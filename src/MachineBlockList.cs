using System.Collections.Generic;

/// <summary>
/// The cubes of a machine model, in the order they were added.
/// </summary>
public sealed class MachineBlockList
{
    readonly List<MachineBlockData> _blocks = new List<MachineBlockData>();

    /// <summary>
    /// Adds a cube.
    /// </summary>
    public void Add(MachineBlockData block)
    {
        _blocks.Add(block);
    }

    /// <summary>
    /// Every cube.
    /// </summary>
    public IEnumerable<MachineBlockData> GetBlocks()
    {
        return _blocks;
    }
}
