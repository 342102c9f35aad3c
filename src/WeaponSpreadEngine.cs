using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's weapon spread engine, added to the node engines root; ticked.
/// </summary>
sealed class WeaponSpreadEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
