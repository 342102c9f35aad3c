using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// The state of each built machine (its cubes), per target type and id.
/// </summary>
internal sealed class MachineStateRegistry
{
    readonly Dictionary<TargetType, Dictionary<int, FasterList<EquipmentItem>>> _states = new Dictionary<TargetType, Dictionary<int, FasterList<EquipmentItem>>>(new TargetTypeComparer());

    public void Register(TargetType targetType, int id, FasterList<EquipmentItem> machineState)
    {
        if (!_states.ContainsKey(targetType))
        {
            _states[targetType] = new Dictionary<int, FasterList<EquipmentItem>>();
        }
        _states[targetType][id] = machineState;
    }
}
