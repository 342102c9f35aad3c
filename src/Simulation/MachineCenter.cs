/*
 * Empty Unity component; its code adds no behaviour beyond being attachable to a GameObject.
 */
using UnityEngine;

namespace Simulation
{
    public class MachineCenter : MonoBehaviour
    {
    }
}
