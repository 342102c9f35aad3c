/*
 * Entity node that groups what lock-on targeting reads from a weapon: targeting parameters, owner,
 * range, item descriptor and players excluded from lock-on.
 */
using Svelto.ES;

namespace Simulation
{
    public class LockOnTargetNode : NodeWithID
    {
        public ILockOnTargetingParametersComponent lockOn;
        public IWeaponOwnerComponent               owner;
        public IProjectileRangeComponent           range;

        public IItemDescriptorComponent itemDescriptorComponent;
        public IPlayersExcludedFromLockOnComponent playersExcludedComponent;
    }
}
