/// <summary>
/// An empty sealed class declaring ITierData but adding no members of its own.
/// </summary>
sealed class TierData : ITierData
{
}
