using Svelto.IoC;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A machine's head light. MachineLightController finds the machine from the tagged object
    /// above it; once the machine runs, the switch follows the machine's light state.
    /// </summary>
    public class HeadLightSwitch : MonoBehaviour
    {
        [Inject]
        internal MachineLightController MachineLightController { private get; set; }

        void Start()
        {
            MachineLightController.SubscribeLight(this, SwitchLight);
        }

        void OnDestroy()
        {
            MachineLightController.UnsubscribeLight(this, SwitchLight);
        }

        void SwitchLight(bool on)
        {
            GetComponent<Light>().enabled = on;
        }
    }
}
