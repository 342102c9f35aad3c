using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's weapon ammo engine, added to the node engines root; ticked and told when the
/// framework is destroyed.
/// </summary>
sealed class WeaponAmmoEngine : IEngine, ITickable, IWaitForFrameworkDestruction
{
    void ITickable.Tick(float deltaSec)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
