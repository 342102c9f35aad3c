using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's radar engine, added to the node engines root; ticked.
/// </summary>
sealed class RadarEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
