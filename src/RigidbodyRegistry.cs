using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rigidbody of each machine, per target type.
/// </summary>
sealed class RigidbodyRegistry
{
    readonly Dictionary<TargetType, Dictionary<int, Rigidbody>> _bodies = new Dictionary<TargetType, Dictionary<int, Rigidbody>>(new TargetTypeComparer());

    public void RegisterRigidbody(TargetType targetType, int machineId, Rigidbody body)
    {
        if (!_bodies.ContainsKey(targetType))
        {
            _bodies[targetType] = new Dictionary<int, Rigidbody>();
        }
        _bodies[targetType][machineId] = body;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a machine that was never registered.
    /// </summary>
    public Rigidbody GetRigidbody(TargetType targetType, int machineId)
    {
        return _bodies[targetType][machineId];
    }
}
