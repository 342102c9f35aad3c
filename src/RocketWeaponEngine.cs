using Svelto.ES;

/// <summary>
/// The match's rocket weapon engine, added to the node engines root.
/// </summary>
sealed class RocketWeaponEngine : IEngine
{
    public RocketWeaponEngine(WeaponFiredObservable weaponFiredObservable)
    {
    }
}
