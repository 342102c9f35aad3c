using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// A lock-on weapon's owner and the players it must not lock on to.
    /// </summary>
    public sealed class CloakLockOnTargetNode : NodeWithID
    {
        public IWeaponOwnerComponent weaponOwnerComponent;
        public IPlayersExcludedFromLockOnComponent playersExcludedFromLockOn;
    }
}
