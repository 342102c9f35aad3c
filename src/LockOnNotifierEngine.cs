/// <summary>
/// Lock-on notifier of the match, one instance in the container.
/// </summary>
sealed class LockOnNotifierEngine
{
}
