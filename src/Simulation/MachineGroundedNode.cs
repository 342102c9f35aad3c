/*
 * Entity node pairing a machine's grounded state with its ownership component.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class MachineGroundedNode : NodeWithID
    {
        public IMachineGroundedComponent machineGroundedComponent;
        public IMachineOwnerComponent    ownerComponent;
    }
}
