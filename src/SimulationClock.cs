/*
 * Implements the per-frame tick with an empty body, so nothing happens on each tick.
 */
using Svelto.Ticker;

sealed class SimulationClock : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
