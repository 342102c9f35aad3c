using Svelto.Observer;

/// <summary>
/// Hands each player id its observable dispatches to the added actions.
/// </summary>
sealed class ModuleActionEvent : IntraNamespacesObserver<int>
{
    public ModuleActionEvent(Observable<int> moduleActions) : base(moduleActions)
    {
    }
}
