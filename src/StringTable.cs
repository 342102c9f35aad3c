/// <summary>
/// The game's texts by key, from NGUI's Localization.
/// </summary>
internal sealed class StringTable : StringTableBase<StringTable>
{
    public string GetString(string key)
    {
        return Localization.Get(key);
    }

    /// <summary>
    /// The text of key with every occurrence of token replaced.
    /// </summary>
    public string GetReplaceString(string key, string token, string replacement)
    {
        return GetString(key).Replace(token, replacement);
    }
}
