/// <summary>
/// Game mode settings of the match, one instance in the container.
/// </summary>
public class GameModeSettings : IGameModeSettings
{
}
