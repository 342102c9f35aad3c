using System.Collections.Generic;

namespace Simulation.Hardpoints
{
    /// <summary>
    /// The resources spawned in the match.
    /// </summary>
    internal sealed class HardpointResources
    {
        readonly List<ResourceData> _resources = new List<ResourceData>();

        public void Add(ResourceData resource)
        {
            _resources.Add(resource);
        }
    }
}
