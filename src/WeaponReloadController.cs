/*
 * Implements the per-frame tick with an empty body, so it does nothing each frame.
 */
using Svelto.ES.Legacy;
using Svelto.Ticker;

sealed class WeaponReloadController : ITickable, IComponent
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
