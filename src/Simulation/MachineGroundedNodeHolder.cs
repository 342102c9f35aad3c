/*
 * Unity holder type binding MachineGroundedNode to the generic UnityNodeHolder base.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class MachineGroundedNodeHolder : UnityNodeHolder<MachineGroundedNode>
    {
    }
}
