using Svelto.Ticker;

sealed class MachinePhysicsUpdater : ITickable
{
    void ITickable.Tick(float deltaSec)
    {
    }
}
