/*
 * Base for keyed configuration tables. Subclasses fill `entries` through LoadEntries, and callers
 * read single values by string key or take the whole set.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;

abstract class DataTable
{
    protected Dictionary<string, ConfigEntry> entries = new Dictionary<string, ConfigEntry>();

    /// <summary>
    /// Logs, then hands back the live values view, so later loads are visible through it.
    /// </summary>
    public ICollection<ConfigEntry> GetValues()
    {
        Utility.Console.Log("Reading all table entries");
        return entries.Values;
    }

    public Dictionary<string, ConfigEntry> GetDictionary()
    {
        return entries;
    }

    /// <summary>
    /// Returns a copy; changing the list leaves the table unchanged.
    /// </summary>
    public List<ConfigEntry> GetList()
    {
        return new List<ConfigEntry>(entries.Values);
    }

    /// <summary>
    /// Casts the entry's raw value to uint; a missing key throws from GetEntry.
    /// </summary>
    public uint GetUInt(string key)
    {
        return (uint)GetEntry(key).rawValue;
    }

    public int GetInt(string key)
    {
        return GetEntry(key).intValue;
    }

    /// <summary>
    /// A null source keeps the current entries. Otherwise the source is copied into a new
    /// dictionary that replaces the old one.
    /// </summary>
    protected virtual void LoadEntries(ReadOnlyDictionary<string, ConfigEntry> source)
    {
        if (source != null)
            entries = new Dictionary<string, ConfigEntry>(source);
    }

    /// <summary>
    /// Every typed getter goes through here, so any unknown key throws an Exception naming that
    /// key.
    /// </summary>
    protected ConfigEntry GetEntry(string key)
    {
        ConfigEntry entry;
        if (entries.TryGetValue(key, out entry))
            return entry;

        throw new Exception("Table entry not found: " + key);
    }
}
