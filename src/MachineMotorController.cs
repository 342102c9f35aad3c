using Svelto.Ticker;

sealed class MachineMotorController : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
