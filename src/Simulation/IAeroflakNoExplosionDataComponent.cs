using System.Collections.Generic;

namespace Simulation
{
    /// <summary>
    /// The machines an aeroflak shot must not explode against.
    /// </summary>
    public interface IAeroflakNoExplosionDataComponent
    {
        HashSet<int> machinesExcludedFromExplosion { get; }
    }
}
