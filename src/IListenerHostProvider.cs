/// <summary>
/// Hands out the EventListener that callers attach their listeners to.
/// </summary>
internal interface IListenerHostProvider
{
    EventListener GetListenerHost();
}
