using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Registers a CloakNanoNode built from this GameObject's components.
    /// </summary>
    public sealed class CloakNanoNodeHolder : UnityNodeHolder<CloakNanoNode>
    {
    }
}
