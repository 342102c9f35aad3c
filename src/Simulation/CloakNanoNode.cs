using Svelto.ES;

namespace Simulation
{
    /// <summary>
    /// A nano weapon's owner and the players it must not heal.
    /// </summary>
    public sealed class CloakNanoNode : NodeWithID
    {
        public IWeaponOwnerComponent weaponOwnerComponent;
        public INanoCanHealComponent nanoCanHealComponent;
    }
}
