using Svelto.Ticker;

sealed class CapturePointController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
