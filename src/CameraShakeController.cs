using Svelto.Ticker;

sealed class CameraShakeController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
