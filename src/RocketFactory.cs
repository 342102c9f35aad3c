/// <summary>
/// An empty sealed class; it holds no state and does nothing.
/// </summary>
sealed class RocketFactory
{
}
