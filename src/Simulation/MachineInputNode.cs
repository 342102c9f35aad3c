/*
 * Entity node grouping a machine's input, root-object and ownership components into one view.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class MachineInputNode : NodeWithID
    {
        public IMachineInputComponent machineInput;
        public IMachineRootComponent  machineRootObj;
        public IMachineOwnerComponent ownerComponent;
    }
}
