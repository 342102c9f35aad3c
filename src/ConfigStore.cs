using System.Collections.Generic;

/// <summary>
/// The server's config, read from AppSettingsCache.ConfigEntries once they are loaded; an entry's
/// text is its name.
/// </summary>
internal static class ConfigStore
{
    public static bool IsLoaded()
    {
        return AppSettingsCache.ConfigEntries != null;
    }

    public static bool TryGetValue(string key, out string value)
    {
        ConfigEntry entry;
        if (IsLoaded() && AppSettingsCache.ConfigEntries.TryGetValue(key, out entry))
        {
            value = entry.name;
            return true;
        }
        value = null;
        return false;
    }
}
