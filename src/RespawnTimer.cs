/// <summary>
/// An empty sealed class with no fields or methods of its own.
/// </summary>
sealed class RespawnTimer
{
}
