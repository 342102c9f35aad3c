using Svelto.ES;

/// <summary>
/// The match's rail weapon engine, added to the node engines root.
/// </summary>
sealed class RailWeaponEngine : IEngine
{
    public RailWeaponEngine(WeaponFiredObservable weaponFiredObservable)
    {
    }
}
