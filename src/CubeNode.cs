/*
 * Tree node for one cube, holding its type, ids, depth, grid position, angle and child nodes.
 */
using System.Collections.Generic;

sealed class CubeNode
{
    public CubeTypeID CubeType;
    public uint cubeObjectId;
    public uint depth;
    public Int3 position;
    public float angle;
    public bool connectsToTail;

    public uint headObjectId;

    public List<CubeNode> children = new List<CubeNode>();
}
