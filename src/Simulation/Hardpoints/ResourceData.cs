namespace Simulation.Hardpoints
{
    /// <summary>
    /// A resource: who created it, for which team, how many units and its ammo.
    /// </summary>
    internal struct ResourceData
    {
        public int creator;
        public int team;
        public uint count;
        public AmmoType ammo;

        public ResourceData(int creator, int team, uint count, AmmoType ammo)
        {
            this.creator = creator;
            this.team = team;
            this.count = count;
            this.ammo = ammo;
        }
    }
}
