using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's weapon accuracy engine, added to the node engines root; ticked.
/// </summary>
sealed class WeaponAccuracyEngine : IEngine, ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
