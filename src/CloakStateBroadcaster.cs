using Simulation;
using Svelto.Observer;

/// <summary>
/// Dispatches the local cloak state to the CloakStateSource wrapped around it.
/// </summary>
public class CloakStateBroadcaster : Observable<CloakStateInfo>
{
}
