/// <summary>
/// An empty sealed class declaring ITotalRPEarned but adding no members of its own.
/// </summary>
sealed class TotalRPEarned : ITotalRPEarned
{
}
