using Svelto.Context;
using Svelto.ES;

/// <summary>
/// The match's machine health engine, added to the node engines root and as a component to the
/// legacy root; told when the framework is destroyed.
/// </summary>
sealed class MachineHealthEngine : IEngine, Svelto.ES.Legacy.IComponent,
                                   IWaitForFrameworkDestruction
{
    public MachineHealthEngine(HealthChangedObserver healthChangedObserver,
                               MachineDestroyedObserver machineDestroyedObserver)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
