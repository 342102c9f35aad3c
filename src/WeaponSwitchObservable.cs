using Svelto.Observer;

/// <summary>
/// Dispatches weapon switches to its WeaponSwitchObservers.
/// </summary>
public class WeaponSwitchObservable : Observable<int>
{
}
