/*
 * Implements the engine add and remove hooks and the per-frame tick, all with empty bodies, so it
 * reacts to nothing.
 */
using Svelto.ES.Legacy;
using Svelto.Ticker;

sealed class WeaponSwitchController : IEngine, ITickable
{
    void IEngine.Add(IComponent component)
    {
    }

    void IEngine.Remove(IComponent component)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }
}
