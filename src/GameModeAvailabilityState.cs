/// <summary>
/// Says whether a game mode is enabled or which of three locks blocks it.
/// </summary>
public enum GameModeAvailabilityState
{
    PlatoonLocked,
    RankingTooLowLocked,
    PlayerLevelTooLow,
    Enabled
}
