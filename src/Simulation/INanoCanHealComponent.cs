using System.Collections.Generic;

namespace Simulation
{
    /// <summary>
    /// The players a nano weapon must not heal.
    /// </summary>
    public interface INanoCanHealComponent
    {
        HashSet<int> playersCantBeHealed { get; }
    }
}
