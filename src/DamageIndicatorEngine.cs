using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's damage indicator engine, added to the node engines root; ticked.
/// </summary>
sealed class DamageIndicatorEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
