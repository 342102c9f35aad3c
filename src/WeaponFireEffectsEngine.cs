using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's weapon fire effects engine, added to the node engines root; ticked and told when the
/// framework is destroyed.
/// </summary>
sealed class WeaponFireEffectsEngine : IEngine, ITickable, IWaitForFrameworkDestruction
{
    public WeaponFireEffectsEngine(Simulation.WeaponFiredObserver weaponFiredObserver, WeaponSwitchObserver weaponSwitchObserver)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
