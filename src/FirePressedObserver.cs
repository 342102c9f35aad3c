using Svelto.Observer;

/// <summary>
/// Hands its actions the machine id of each fire press its observable dispatches.
/// </summary>
public class FirePressedObserver : IntraNamespacesObserver<int>
{
    public FirePressedObserver(FirePressedObservable observable) : base(observable)
    {
    }
}
