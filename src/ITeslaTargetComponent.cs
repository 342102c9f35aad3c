using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What a tesla ram touches: the target's colliders in contact, its type, player and machine, and
/// the contact point.
/// </summary>
public interface ITeslaTargetComponent
{
    bool hasTarget { get; set; }
    FasterList<Collider> targetColliders { get; }
    TargetType targetType { get; }
    int playerId { get; }
    int machineId { get; }
    Vector3 hitPoint { get; }
}
