/// <summary>
/// The lock-on engine's resource loader; it loads nothing the engine asks for yet.
/// </summary>
sealed class LockOnResourceLoader
{
}
