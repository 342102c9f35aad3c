using Svelto.Observer;

/// <summary>
/// Dispatches module actions, by player ID, to the ModuleActionEvent wrapped around it.
/// </summary>
public class ModuleActionBroadcaster : Observable<int>
{
}
