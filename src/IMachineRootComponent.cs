using UnityEngine;

/// <summary>
/// The machine's root object.
/// </summary>
public interface IMachineRootComponent
{
    GameObject machineRoot { get; }
}
