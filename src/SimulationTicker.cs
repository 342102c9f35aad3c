using Svelto.Ticker;

/// <summary>
/// The match's ticker: ticks what is added to it each frame.
/// </summary>
sealed class SimulationTicker : UnityTicker
{
}
