/// <summary>
/// An empty sealed class with no fields or behaviour.
/// </summary>
sealed class ShieldStore
{
}
