/*
 * Unity component that holds a public Rigidbody reference and marks itself as an IComponent for
 * the entity system.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public sealed class LocalPlayerRigidbody : MonoBehaviour, IComponent
    {
        public Rigidbody rb;
    }
}
