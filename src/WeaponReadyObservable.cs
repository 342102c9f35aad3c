using Svelto.Observer;

/// <summary>
/// Dispatches the id of each machine whose current item may fire now.
/// </summary>
public class WeaponReadyObservable : Observable<int>
{
}
