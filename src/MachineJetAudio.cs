using UnityEngine;

/// <summary>
/// The sound of a machine's jet parts, carried on the machine's body.
/// </summary>
public class MachineJetAudio : MonoBehaviour
{
}
