using UnityEngine;

/// <summary>
/// A machine's measures: MachineSize is its extent in world units (width, height, length).
/// </summary>
public sealed class MachineInfo
{
    public Vector3 MachineSize;
}
