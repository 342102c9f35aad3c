using Svelto.Observer;

/// <summary>
/// Hands its actions the item of each health change its observable dispatches.
/// </summary>
public class HealthChangedObserver : IntraNamespacesObserver<IItemDescriptor>
{
    public HealthChangedObserver(HealthChangedObservable observable) : base(observable)
    {
    }
}
