/*
 * Lazily creates one shared instance holding the translation map. Translate maps a key through
 * that map to a string-table key and returns the string-table text for it.
 */
using System.Collections.Generic;

internal sealed class LocalizedStringTable
{
    private static LocalizedStringTable instance;
    private Dictionary<string, string> translations;

    public static LocalizedStringTable GetInstance()
    {
        if (instance == null)
        {
            CreateInstance();
        }
        return instance;
    }

    public string Translate(string key)
    {
        string stringKey = string.Empty;
        // If the key is missing, TryGetValue sets stringKey to null, so Translate returns null
        // without touching the string table.
        translations.TryGetValue(key, out stringKey);
        if (stringKey != null)
        {
            return StringTableBase<StringTable>.Instance.GetString(stringKey);
        }
        return stringKey;
    }

    private static void CreateInstance()
    {
        instance = new LocalizedStringTable();
        instance.translations = TranslationTable.GetTranslationMap();
    }
}
