using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's blink engine, added to the node engines root; ticked.
/// </summary>
sealed class BlinkEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
