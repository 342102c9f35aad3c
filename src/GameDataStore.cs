using System.Collections.Generic;

/// <summary>
/// The game data the requests cache between calls: a null entry means not fetched yet.
/// </summary>
internal static class GameDataStore
{
    public static List<float> shieldLifetime;
    public static List<uint> shieldCooldown;
    public static List<string> shieldvfx;
    public static List<uint> ID;

    public static MatchState matchState;

    /// <summary>
    /// Soft and hard currency.
    /// </summary>
    public static uint[] currencies;
    public static uint[] primaryValues;
    public static Dictionary<uint, uint> itemAmounts;
    public static List<uint> itemIds = new List<uint>();
    public static Dictionary<int, WeaponStatsData> weaponStats;
    public static CheatReportAnswer TEMP_CACHED_RESPONSE_ANSWER;
    public static List<LevelUpData> levelUpData;

    /// <summary>
    /// The colour maps fetched, by slot index (0 to 9).
    /// </summary>
    public static readonly ColorMapSlot[] colorMaps = CreateColorMapSlots(10);

    /// <summary>
    /// The players registered in the match, by player id.
    /// </summary>
    public static readonly Dictionary<uint, ConfigEntry> Players = new Dictionary<uint, ConfigEntry>();

    internal sealed class ColorMapSlot
    {
        public byte[] colorMap;
    }

    static ColorMapSlot[] CreateColorMapSlots(int count)
    {
        ColorMapSlot[] slots = new ColorMapSlot[count];
        for (int i = 0; i < count; i++)
            slots[i] = new ColorMapSlot();
        return slots;
    }
}
