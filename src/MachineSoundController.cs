using Svelto.Ticker;

sealed class MachineSoundController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
