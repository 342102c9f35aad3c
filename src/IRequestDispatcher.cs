/// <summary>
/// Handles an untyped data object routed by an IRequestTag.
/// </summary>
internal interface IRequestDispatcher
{
    void Handle(IRequestTag tag, object data);
}
