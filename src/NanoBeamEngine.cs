using Svelto.Context;
using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's nano beam engine, added to the node engines root; ticked and told when the framework
/// is destroyed.
/// </summary>
sealed class NanoBeamEngine : IEngine, ITickable, IWaitForFrameworkDestruction
{
    public NanoBeamEngine(Simulation.NetworkStopNanoBeamObserver networkStopNanoBeamObserver, FiringObserver firingObserver)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
