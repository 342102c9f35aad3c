using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's thruster engine, added to the node engines root; ticked.
/// </summary>
sealed class ThrusterEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
