using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Registers a WeaponFireTimingNode built from this GameObject's components.
    /// </summary>
    public sealed class WeaponFireTimingNodeHolder : UnityNodeHolder<WeaponFireTimingNode>
    {
    }
}
