using Svelto.ES;

/// <summary>
/// The match's plasma weapon engine, added to the node engines root.
/// </summary>
sealed class PlasmaWeaponEngine : IEngine
{
    public PlasmaWeaponEngine(WeaponFiredObservable weaponFiredObservable)
    {
    }
}
