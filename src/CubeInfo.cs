using System.Collections.Generic;

/// <summary>
/// What a cube type is: its id, its item descriptor (null for a plain cube) and its connection
/// points.
/// </summary>
public sealed class CubeInfo
{
    public uint cubeType;
    public IItemDescriptor itemDescriptor;

    readonly List<ConnectionPoint> _connectionPoints;

    public CubeInfo(uint cubeType, IItemDescriptor itemDescriptor, List<ConnectionPoint> connectionPoints)
    {
        this.cubeType = cubeType;
        this.itemDescriptor = itemDescriptor;
        _connectionPoints = connectionPoints;
    }

    /// <summary>
    /// The connection points.
    /// </summary>
    public List<ConnectionPoint> GetConnectionPoints()
    {
        return _connectionPoints;
    }
}
