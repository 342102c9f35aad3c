using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's network input engine, added to the node engines root; ticked.
/// </summary>
sealed class NetworkInputEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
