using Svelto.Ticker;

sealed class MachineAlignmentController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
