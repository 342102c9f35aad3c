using Simulation;
using Svelto.Observer;

/// <summary>
/// Hands its actions each cloak state its broadcaster dispatches.
/// </summary>
public class CloakStateSource : IntraNamespacesObserver<CloakStateInfo>
{
    public CloakStateSource(CloakStateBroadcaster observable) : base(observable)
    {
    }
}
