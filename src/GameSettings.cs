/// <summary>
/// The signed-in player's game settings, from the user validation.
/// </summary>
internal static class GameSettings
{
    public static string CountryToLanguageIdPreference;
    public static string LanguagePreference;
    public static int LevelChangeSize;
    public static int TierChangeSize;
    public static float TodFreq;
    public static float WeatherFreq;
    public static string ExtraSetting;
}
