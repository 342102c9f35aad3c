using Svelto.Ticker;

sealed class CameraZoomController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
