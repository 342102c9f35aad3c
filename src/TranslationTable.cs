/*
 * Builds a fixed map of eight looked-up key and value strings once, in the static constructor.
 * GetTranslationMap returns that same dictionary each time, so any change made by a caller is seen
 * by every user.
 */
using System.Collections.Generic;

internal static class TranslationTable
{
    private static Dictionary<string, string> translationMap;

    static TranslationTable()
    {
        Dictionary<string, string> map = new Dictionary<string, string>();
        // Dictionary.Add throws on a duplicate key, so a repeated key makes the static constructor
        // fail and the type unusable.
        map.Add(StringLookup.Get(1840111113), StringLookup.Get(1840111140));
        map.Add(StringLookup.Get(1840111162), StringLookup.Get(1840111184));
        map.Add(StringLookup.Get(1840111222), StringLookup.Get(1840111234));
        map.Add(StringLookup.Get(1840111252), StringLookup.Get(1840111277));
        map.Add(StringLookup.Get(1840111296), StringLookup.Get(1840111324));
        map.Add(StringLookup.Get(1840111338), StringLookup.Get(1840111363));
        map.Add(StringLookup.Get(1840111392), StringLookup.Get(1840025367));
        map.Add(StringLookup.Get(1840111420), StringLookup.Get(1840111445));
        translationMap = map;
    }

    public static Dictionary<string, string> GetTranslationMap()
    {
        return translationMap;
    }
}
