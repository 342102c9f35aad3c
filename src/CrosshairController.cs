using Svelto.Ticker;

sealed class CrosshairController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
