using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's rocket lock on engine, added to the node engines root; ticked.
/// </summary>
sealed class RocketLockOnEngine : IEngine, ITickable
{
    public RocketLockOnEngine(WeaponFiredObservable weaponFiredObservable, Simulation.LockOnStateObserver lockOnStateObserver)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }
}
