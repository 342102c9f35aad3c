/*
 * Checks the configuration tables: a data table loaded from a dictionary reads entries by key as
 * int or uint and throws, naming the key, when one is missing, and the localized string table
 * translates keys taken from the string table.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// Only makes LoadEntries callable from the test.
    /// </summary>
    sealed class Table : DataTable
    {
        public void Load(ReadOnlyDictionary<string, ConfigEntry> source)
        {
            LoadEntries(source);
        }
    }

    [Fact]
    public void DataTableLooksUpLoadedEntriesAndThrowsOnAMissingKey()
    {
        var table = new Table();
        table.Load(new ReadOnlyDictionary<string, ConfigEntry>(new Dictionary<string, ConfigEntry>
        {
            { "lives", new ConfigEntry { rawValue = 3 } },
            { "mask", new ConfigEntry { rawValue = 4000000000 } }
        }));
        // Taken before the second Load, so the test can tell what loading null does to them.
        ICollection<ConfigEntry> live = table.GetValues();
        List<ConfigEntry> snapshot = table.GetList();
        // Loading null must leave the earlier entries in place: the reads below still succeed, and
        // GetValues returns the same collection.
        table.Load(null);

        Assert.Equal(3, table.GetInt("lives"));
        // 4000000000 is beyond int's range, so it is read back as a uint.
        Assert.Equal(4000000000u, table.GetUInt("mask"));
        Assert.Equal(2, snapshot.Count);
        Assert.Same(live, table.GetValues());
        Exception error = Assert.Throws<Exception>(() => table.GetInt("speed"));
        Assert.Equal("Table entry not found: speed", error.Message);
    }

    [Fact]
    public void LocalizedStringTableTranslatesItsKeysThroughTheStringTable()
    {
        LocalizedStringTable table = LocalizedStringTable.GetInstance();

        Assert.Equal(StringLookup.Get(1840111140), table.Translate(StringLookup.Get(1840111113)));
        // An unknown key gives null rather than throwing.
        Assert.Null(table.Translate("unknown"));
    }
}
