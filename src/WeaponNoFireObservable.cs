using Svelto.Observer;

/// <summary>
/// Dispatches the id of a weapon that was pressed to fire while still cooling down.
/// </summary>
public class WeaponNoFireObservable : Observable<int>
{
}
