using Svelto.Ticker;

sealed class DamageFeedbackPresenter : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
