using Svelto.Observer;

/// <summary>
/// Dispatches the item of each health change to its HealthChangedObservers.
/// </summary>
public class HealthChangedObservable : Observable<IItemDescriptor>
{
}
