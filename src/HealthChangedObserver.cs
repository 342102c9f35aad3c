using Svelto.Observer;

/// <summary>
/// Hands its actions each health change its observable dispatches.
/// </summary>
public class HealthChangedObserver : IntraNamespacesObserver<int>
{
    public HealthChangedObserver(HealthChangedObservable observable) : base(observable)
    {
    }
}
