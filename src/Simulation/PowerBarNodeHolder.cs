using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Registers a PowerBarNode built from this GameObject's components.
    /// </summary>
    public sealed class PowerBarNodeHolder : UnityNodeHolder<PowerBarNode>
    {
    }
}
