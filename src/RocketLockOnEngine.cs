using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's rocket lock on engine, added to the node engines root; ticked.
/// </summary>
sealed class RocketLockOnEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
