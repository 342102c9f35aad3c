using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Builds machine bodies from their cubes.
/// </summary>
static class MachineBodyBuilder
{
    /// <summary>
    /// Makes a root object with a rigidbody at the position and rotation, puts each cube's transform
    /// under it at its grid place (moved by offset) and turned by its rotation index, and adds
    /// each cube to the grid without raising its listeners. transforms[i] belongs to items[i].
    /// </summary>
    public static PlayerBodyNode Build(FasterList<Transform> transforms, FasterList<EquipmentItem> items, Vector3 position, Vector3 offset, Quaternion rotation, CollisionGrid grid, TargetType targetType)
    {
        var root = new GameObject(targetType.ToString());
        root.transform.position = position;
        root.transform.rotation = rotation;

        for (int i = 0; i < transforms.Count; i++)
        {
            EquipmentItem item = items[i];
            Transform cube = transforms[i];
            cube.SetParent(root.transform, false);
            cube.localPosition = SweepMath.GetCubePosition(item.gridPosition, targetType) + offset;
            cube.localRotation = MachineBlockData.GetRotation(item.rotationIndex);
            grid.AddMachinePartSilent(item.gridPosition, item, cube.gameObject);
        }

        var node = new PlayerBodyNode();
        node.root = root;
        node.rigidbody = root.AddComponent<Rigidbody>();
        return node;
    }
}
