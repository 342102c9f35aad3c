using UnityEngine;

/// <summary>
/// The sound of a machine's motor parts, carried on the machine's body.
/// </summary>
public class MachineMotorAudio : MonoBehaviour
{
}
