/*
 * Unity component holding one machine's input state for the entity system: the control source, two
 * float fire values, and dispatchers for fire and zoom presses. Everything is reachable only
 * through the explicitly implemented interfaces. It also reports its own GameObject as the machine
 * root. Awake creates both dispatchers with this component as their sender, so they are null until
 * Awake has run.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineInputMonoBehaviour : MonoBehaviour, IMachineInputComponent, IMachineRootComponent
    {
        IMachineControl IMachineInputComponent.machineInput
        {
            get
            {
                return _machineInput;
            }
            set
            {
                _machineInput = value;
            }
        }

        float IMachineInputComponent.fire1
        {
            get
            {
                return _fire1;
            }
            set
            {
                _fire1 = value;
            }
        }

        float IMachineInputComponent.fire2
        {
            get
            {
                return _fire2;
            }
            set
            {
                _fire2 = value;
            }
        }

        Dispatcher<IMachineInputComponent, int> IMachineInputComponent.firePressed
        {
            get
            {
                return _firePressed;
            }
        }

        DispatcherOnChange<IMachineInputComponent, int> IMachineInputComponent.zoomPressed
        {
            get
            {
                return _zoomPressed;
            }
        }

        /// <summary>
        /// The root is whatever GameObject this component sits on, so it belongs on the machine's
        /// top-level object.
        /// </summary>
        GameObject IMachineRootComponent.machineRoot
        {
            get
            {
                return gameObject;
            }
        }

        void Awake()
        {
            _firePressed  = new Dispatcher<IMachineInputComponent, int>(this);
            _zoomPressed = new DispatcherOnChange<IMachineInputComponent, int>(this);
        }

        IMachineControl _machineInput;

        float _fire1;
        float _fire2;

        Dispatcher<IMachineInputComponent, int>        _firePressed;
        DispatcherOnChange<IMachineInputComponent, int> _zoomPressed;
    }
}
