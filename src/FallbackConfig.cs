using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings used when the server's config has no value: "key=value" lines of the FallbackConfig
/// text resource, read by BuildRedis.
/// </summary>
internal static class FallbackConfig
{
    static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    /// <summary>
    /// Reads the settings on the next step, then calls onReady; without the resource there are
    /// none.
    /// </summary>
    public static IEnumerator BuildRedis(Action onReady)
    {
        yield return null;
        _values.Clear();
        TextAsset source = Resources.Load("FallbackConfig") as TextAsset;
        if (source != null)
        {
            foreach (string line in source.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                    _values[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }
        onReady();
    }

    public static bool TryGet<T>(string key, out T value)
    {
        object stored;
        if (_values.TryGetValue(key, out stored) && stored is T)
        {
            value = (T)stored;
            return true;
        }
        value = default(T);
        return false;
    }
}
