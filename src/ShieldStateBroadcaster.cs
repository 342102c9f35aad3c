using Svelto.Observer;

/// <summary>
/// Dispatches shield state to the ShieldStateSource wrapped around it.
/// </summary>
public class ShieldStateBroadcaster : Observable<bool>
{
}
