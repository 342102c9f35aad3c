namespace Simulation.Hardpoints
{
    /// <summary>
    /// How much ammo a resource carries.
    /// </summary>
    internal enum AmmoType
    {
        Limited,
        Infinite
    }
}
