using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// The machine's power bar.
    /// </summary>
    public class PowerBarNode : NodeWithID
    {
        public IPowerBarDataComponent powerBarDataComponent;
    }
}
