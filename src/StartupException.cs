/// <summary>
/// Exception whose message is a fixed lookup string; it takes no arguments.
/// </summary>
sealed class StartupException : System.Exception
{
    public StartupException() : base(StringLookup.Get(1840026877))
    {
    }
}
