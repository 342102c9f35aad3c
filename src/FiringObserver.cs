using Svelto.Observer;

/// <summary>
/// Hands each FiringInfo its observable dispatches to the added actions.
/// </summary>
sealed class FiringObserver : IntraNamespacesObserver<FiringInfo>
{
    public FiringObserver(Observable<FiringInfo> firingState) : base(firingState)
    {
    }
}
