/// <summary>
/// Pairs a label with its EntryHandlerHost.EntryHandler.
/// </summary>
internal struct NamedEntry
{
    public string Label;
    public EntryHandlerHost.EntryHandler Handler;
}
