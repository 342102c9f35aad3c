using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's mine engine, added to the node engines root; ticked.
/// </summary>
sealed class MineEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
