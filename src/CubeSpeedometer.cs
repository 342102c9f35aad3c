using UnityEngine;

/// <summary>
/// A speedometer cube; a machine with one gets a speedometer on its HUD.
/// </summary>
public class CubeSpeedometer : MonoBehaviour
{
}
