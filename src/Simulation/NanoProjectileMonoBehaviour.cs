using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A nano beam projectile.
    /// </summary>
    public class NanoProjectileMonoBehaviour : MonoBehaviour
    {
    }
}
