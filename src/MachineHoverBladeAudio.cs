using UnityEngine;

/// <summary>
/// The sound of a machine's hover blade parts, carried on the machine's body.
/// </summary>
public class MachineHoverBladeAudio : MonoBehaviour
{
}
