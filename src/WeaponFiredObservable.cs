using Svelto.Observer;

/// <summary>
/// Dispatches the power cost of each shot the local player fires.
/// </summary>
public sealed class WeaponFiredObservable : Observable<float>
{
}
