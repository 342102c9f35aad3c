/// <summary>
/// An empty internal sealed class with no fields, methods or state.
/// </summary>
internal sealed class RequestTarget
{
}
