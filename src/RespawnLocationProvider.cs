/// <summary>
/// An empty sealed class; it declares no members and holds nothing.
/// </summary>
sealed class RespawnLocationProvider
{
}
