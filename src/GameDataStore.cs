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
    public static uint[] mbg;
    public static uint[] mba;
    public static Dictionary<uint, uint> mbn;
    public static List<uint> mbo = new List<uint>();
    public static Dictionary<int, WeaponStatsData> mcn;
}
