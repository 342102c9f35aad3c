using Svelto.Ticker;

/// <summary>
/// Ticks the match's effect pools.
/// </summary>
sealed class EffectsPoolTicker : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
