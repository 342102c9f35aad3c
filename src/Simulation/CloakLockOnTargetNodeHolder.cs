using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Registers a CloakLockOnTargetNode built from this GameObject's components.
    /// </summary>
    public sealed class CloakLockOnTargetNodeHolder : UnityNodeHolder<CloakLockOnTargetNode>
    {
    }
}
