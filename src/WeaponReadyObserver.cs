using Svelto.Observer;

/// <summary>
/// Hands its actions the machine id of each weapon-ready event its observable dispatches.
/// </summary>
public class WeaponReadyObserver : IntraNamespacesObserver<int>
{
    public WeaponReadyObserver(WeaponReadyObservable observable) : base(observable)
    {
    }
}
