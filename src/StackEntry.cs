/// <summary>
/// Pairs an IStackKey with an integer count.
/// </summary>
internal struct StackEntry
{
    public IStackKey Key;
    public int Count;
}
