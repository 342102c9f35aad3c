using Svelto.Ticker;

sealed class HealthBarUpdater : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
