using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's projectile lifetime engine, added to the node engines root; ticked.
/// </summary>
sealed class ProjectileLifetimeEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
