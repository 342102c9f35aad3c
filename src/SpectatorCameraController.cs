/*
 * Implements the per-frame tick with an empty body, so ticking does nothing.
 */
using Svelto.Ticker;

sealed class SpectatorCameraController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
