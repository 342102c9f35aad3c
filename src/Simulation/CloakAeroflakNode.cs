using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// The machines an aeroflak weapon's shots must not explode against.
    /// </summary>
    public sealed class CloakAeroflakNode : NodeWithID
    {
        public IAeroflakNoExplosionDataComponent aeroflakNoExplosionDataComponent;
    }
}
