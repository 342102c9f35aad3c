using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// A tower or team base being built: the model it is built from, then its bodies, root, cubes,
/// machine state and collision grid.
/// </summary>
internal sealed class TowerBuildData
{
    public MachineModel model;
    public int index;
    public List<PlayerBodyNode> bodies;
    public GameObject root;
    public FasterList<EquipmentItem> cubes;
    public FasterList<EquipmentItem> machineState;
    public CollisionGrid collisionGrid;
}
