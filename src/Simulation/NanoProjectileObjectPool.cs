using Svelto.ObjectPool;

namespace Simulation
{
    /// <summary>
    /// The nano beam projectiles.
    /// </summary>
    public class NanoProjectileObjectPool : ObjectPool<NanoProjectileMonoBehaviour>
    {
    }
}
