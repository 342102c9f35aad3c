internal static class EntryHandlerHost
{
    public delegate void EntryHandler();
}
