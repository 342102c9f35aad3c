using Svelto.Observer;

/// <summary>
/// Dispatches the item of each machine destruction to its MachineDestroyedObservers.
/// </summary>
public class MachineDestroyedObservable : Observable<IItemDescriptor>
{
}
