/*
 * Unity component that stores a machine's grounded flag, reachable only through the explicitly
 * implemented IMachineGroundedComponent property.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineGroundedMonoBehaviour : MonoBehaviour, IMachineGroundedComponent
    {
        bool IMachineGroundedComponent.grounded
        {
            get
            {
                return _grounded;
            }
            set
            {
                _grounded = value;
            }
        }

        bool _grounded;
    }
}
