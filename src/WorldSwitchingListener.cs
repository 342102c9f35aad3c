/// <summary>
/// An empty sealed class with no fields or methods.
/// </summary>
sealed class WorldSwitchingListener
{
}
