/// <summary>
/// Lists the six game mode variants, from Normal and Ranked to PraticeMode.
/// </summary>
public enum GameModeType
{
    Normal,
    Ranked,
    ClassicMode,
    Pit,
    TestMode,
    PraticeMode
}
