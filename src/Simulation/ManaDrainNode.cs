/*
 * Entity node pairing a weapon's owner with its mana-drain component.
 */
using Svelto.ES;

namespace Simulation
{
    public sealed class ManaDrainNode : NodeWithID
    {
        public IWeaponOwnerComponent      ownerComponent;
        public IManaDrainComponent        manaDrainComponent;
    }
}
