/// <summary>
/// The request codes of the servers' hosts.
/// </summary>
internal static class NetworkHost
{
    public const int COMMON = 0;
}
