/// <summary>
/// The game modes' service, injected into the availability gates.
/// </summary>
internal sealed class GameModeService
{
}
