/*
 * Unity holder type binding MachineInputNode to the generic UnityNodeHolder base.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class MachineInputNodeHolder : UnityNodeHolder<MachineInputNode>
    {
    }
}
