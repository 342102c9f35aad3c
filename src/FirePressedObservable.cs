using Svelto.Observer;

/// <summary>
/// Dispatches the id of each machine whose fire button is pressed.
/// </summary>
public class FirePressedObservable : Observable<int>
{
}
