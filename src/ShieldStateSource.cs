using Svelto.Observer;

/// <summary>
/// Hands its actions each shield state its broadcaster dispatches.
/// </summary>
public class ShieldStateSource : IntraNamespacesObserver<bool>
{
    public ShieldStateSource(ShieldStateBroadcaster observable) : base(observable)
    {
    }
}
