using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's flak proximity engine, added to the node engines root; ticked.
/// </summary>
sealed class FlakProximityEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
