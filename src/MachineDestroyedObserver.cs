using Svelto.Observer;

/// <summary>
/// Hands its actions the item of each machine destruction its observable dispatches.
/// </summary>
public class MachineDestroyedObserver : IntraNamespacesObserver<IItemDescriptor>
{
    public MachineDestroyedObserver(MachineDestroyedObservable observable) : base(observable)
    {
    }
}
