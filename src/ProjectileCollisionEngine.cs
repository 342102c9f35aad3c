using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's projectile collision engine, added to the node engines root; ticked.
/// </summary>
sealed class ProjectileCollisionEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
