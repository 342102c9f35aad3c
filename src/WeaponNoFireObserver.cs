using Svelto.Observer;

/// <summary>
/// Hands its actions the ID of each weapon its observable reports as unable to fire.
/// </summary>
public class WeaponNoFireObserver : IntraNamespacesObserver<int>
{
    public WeaponNoFireObserver(WeaponNoFireObservable observable) : base(observable)
    {
    }
}
