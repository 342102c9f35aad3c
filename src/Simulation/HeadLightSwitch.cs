using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A machine's head light. MachineLightController finds the machine from the tagged object
    /// above it.
    /// </summary>
    public class HeadLightSwitch : MonoBehaviour
    {
    }
}
