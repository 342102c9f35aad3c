using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's weapon no fire feedback engine, added to the node engines root; ticked and told when
/// the framework is destroyed.
/// </summary>
sealed class WeaponNoFireFeedbackEngine : IEngine, ITickable, IWaitForFrameworkDestruction
{
    public WeaponNoFireFeedbackEngine(WeaponNoFireObserver weaponNoFireObserver, FiringObserver firingObserver)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
