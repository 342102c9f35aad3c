using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// A weapon's owner, health events, item kind, fire timing and cost, and its shown cooldown.
    /// </summary>
    public class WeaponFireTimingNode : NodeWithID
    {
        public IWeaponOwnerComponent        weaponOwner;
        public IWeaponHealthStatusComponent healthStatusComponent;
        public IItemDescriptorComponent     itemDescriptorComponent;
        public IFireTimingComponent         fireTiming;
        public IWeaponFireCostComponent     weaponFireCostComponent;
        public IWeaponCooldownComponent     weaponCooldownComponent;
    }
}
