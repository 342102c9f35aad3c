using Svelto.Observer;

/// <summary>
/// Hands its actions each weapon switch its observable dispatches.
/// </summary>
public class WeaponSwitchObserver : IntraNamespacesObserver<int>
{
    public WeaponSwitchObserver(WeaponSwitchObservable observable) : base(observable)
    {
    }
}
