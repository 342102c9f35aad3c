using UnityEngine;

/// <summary>
/// What a shot hit, for its hit effects: the target's kind, the weapon's item, who fired, where it
/// hit and how.
/// </summary>
public struct HitInfo
{
    public TargetType targetType;
    public IItemDescriptor itemDescriptor;
    public bool isEnemy;
    public bool hitCube;
    public bool hitShield;
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 normal;
    public bool isSplash;
    public bool targetIsOwner;
    public bool ownedByMe;
    public bool hasRigidbody;
    public GameObject hitObject;
    public bool isBeam;

    public HitInfo(TargetType targetType, IItemDescriptor itemDescriptor, bool isEnemy, bool hitCube, bool hitShield, Vector3 position, Quaternion rotation, Vector3 normal, bool isSplash, bool targetIsOwner, bool ownedByMe, bool hasRigidbody, GameObject hitObject, bool isBeam)
    {
        this.targetType = targetType;
        this.itemDescriptor = itemDescriptor;
        this.isEnemy = isEnemy;
        this.hitCube = hitCube;
        this.hitShield = hitShield;
        this.position = position;
        this.rotation = rotation;
        this.normal = normal;
        this.isSplash = isSplash;
        this.targetIsOwner = targetIsOwner;
        this.ownedByMe = ownedByMe;
        this.hasRigidbody = hasRigidbody;
        this.hitObject = hitObject;
        this.isBeam = isBeam;
    }
}
