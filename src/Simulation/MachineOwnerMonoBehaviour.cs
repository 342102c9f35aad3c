/*
 * Unity component storing whether the machine belongs to the local player; the interface property
 * and the public SetOwnedByMe method both write the same field.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineOwnerMonoBehaviour : MonoBehaviour, IMachineOwnerComponent
    {
        bool IMachineOwnerComponent.ownedByMe
        {
            get
            {
                return _ownedByMe;
            }
            set
            {
                _ownedByMe = value;
            }
        }

        public void SetOwnedByMe(bool me)
        {
            _ownedByMe = me;
        }

        bool _ownedByMe;
    }
}
