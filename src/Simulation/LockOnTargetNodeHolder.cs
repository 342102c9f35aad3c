using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Registers a LockOnTargetNode built from this GameObject's components.
    /// </summary>
    public sealed class LockOnTargetNodeHolder : UnityNodeHolder<LockOnTargetNode>
    {
    }
}
