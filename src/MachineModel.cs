/// <summary>
/// A machine's cube layout, either built empty or from downloaded model data.
/// </summary>
public sealed class MachineModel
{
    readonly byte[] _data;

    public MachineModel()
    {
        _data = new byte[0];
    }

    public MachineModel(byte[] data)
    {
        _data = data;
    }

    /// <summary>
    /// The model's cubes.
    /// </summary>
    public MachineBlockList GetBlockList()
    {
        return _blocks;
    }

    readonly MachineBlockList _blocks = new MachineBlockList();

    /// <summary>
    /// The model's bytes as downloaded or built.
    /// </summary>
    public byte[] GetData()
    {
        return _data;
    }
}
