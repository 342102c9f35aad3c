/*
 * Bundles a target's validity, three integer ids, TargetType, two cube lists, blocked flag,
 * CollisionGrid, and body, rigidbody and transform references.
 */
using Svelto.DataStructures;
using UnityEngine;

internal struct TargetInfo
{
    public bool IsValid;
    public int Id1;
    public int Id2;
    public int Id3;
    public TargetType TargetKind;
    public FasterList<EquipmentItem> Cubes;
    public FasterList<EquipmentItem> NearbyCubes;
    public bool IsBlocked;
    public CollisionGrid CubeWorld;
    public IBlockBody BodyRef;
    public Rigidbody RigidBodyRef;
    public Transform TransformRef;
}
