using System.Collections.Generic;

/// <summary>
/// Process-wide settings; the nullable fields distinguish unset values from zero or default values.
/// </summary>
static class AppSettingsCache
{
    public static string HostName;
    public static int? HostPort;
    public static string Region;
    public static GameModeType? DefaultGameMode;
    public static int? MaxPlayers;
    public static byte[] PublicKey;
    public static byte[] PrivateKey;
    public static IDictionary<string, ConfigEntry> ConfigEntries;
    public static int? MinPlayers;
    public static HashSet<int> BlockedIds;
}
