using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// Registers a CloakAeroflakNode built from this GameObject's components.
    /// </summary>
    public sealed class CloakAeroflakNodeHolder : UnityNodeHolder<CloakAeroflakNode>
    {
    }
}
