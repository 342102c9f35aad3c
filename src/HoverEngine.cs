using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's hover engine, added to the node engines root; ticked.
/// </summary>
sealed class HoverEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
