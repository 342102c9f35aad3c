using Svelto.Observer;

/// <summary>
/// Dispatches health changes to its HealthChangedObservers.
/// </summary>
public class HealthChangedObservable : Observable<int>
{
}
