/// <summary>
/// The validated player's country and game settings.
/// </summary>
internal sealed class ValidateUserResponse
{
    public string Country { get; set; }
    public string CountryToLanguageIdPreference { get; set; }
    public string LanguagePreference { get; set; }
    public int LevelChangeSize { get; set; }
    public int TierChangeSize { get; set; }
    public float TodFreq { get; set; }
    public float WeatherFreq { get; set; }
    public string ExtraSetting { get; set; }
}
