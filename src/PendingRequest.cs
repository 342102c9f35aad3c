/// <summary>
/// Holds a request's name, target, count and flagged state.
/// </summary>
internal struct PendingRequest
{
    public string Name;
    public RequestTarget Target;
    public int Count;
    public bool IsFlagged;
}
