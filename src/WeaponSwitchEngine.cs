using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's weapon switch engine, added to the node engines root; ticked.
/// </summary>
sealed class WeaponSwitchEngine : IEngine, ITickable
{
    public WeaponSwitchEngine(WeaponSwitchObservable weaponSwitchObservable)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }
}
