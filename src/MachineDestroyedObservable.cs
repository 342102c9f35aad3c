using Svelto.Observer;

/// <summary>
/// Dispatches machine destructions to its MachineDestroyedObservers.
/// </summary>
public class MachineDestroyedObservable : Observable<int>
{
}
