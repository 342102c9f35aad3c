using Simulation;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// A spawned machine's parts: its bodies (the first is the root body), its measures and its
/// renderers.
/// </summary>
public sealed class MachineEntityComponents
{
    public FasterList<LocalPlayerRigidbody> machines;
    public MachineInfo machineInfo;
    public FasterList<Renderer> machineRenderers;
}
