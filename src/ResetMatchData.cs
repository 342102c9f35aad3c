/// <summary>
/// The settings a match reset applies.
/// </summary>
internal sealed class ResetMatchData
{
    public GameModeSettings matchSettings;
}
