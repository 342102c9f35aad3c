using Svelto.Ticker;

sealed class MapPingController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
