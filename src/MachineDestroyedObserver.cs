using Svelto.Observer;

/// <summary>
/// Hands its actions each machine destruction its observable dispatches.
/// </summary>
public class MachineDestroyedObserver : IntraNamespacesObserver<int>
{
    public MachineDestroyedObserver(MachineDestroyedObservable observable) : base(observable)
    {
    }
}
