using System.Text;
using UnityEngine;

/// <summary>
/// Text helpers for game events: finding the tagged root object above a part, and escaping event
/// text for the JSON the overlay reads.
/// </summary>
static class EventTextCodec
{
    const string Untagged = "Untagged";

    /// <summary>
    /// The nearest object, from the transform's own upwards, that carries a tag; null when none
    /// does.
    /// </summary>
    public static GameObject FindParentWithTag(Transform transform)
    {
        for (Transform current = transform; current != null; current = current.parent)
        {
            string tag = current.gameObject.tag;
            if (!string.IsNullOrEmpty(tag) && tag != Untagged)
            {
                return current.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Escapes quotes, backslashes and control characters.
    /// </summary>
    public static string EscapeJson(string text)
    {
        var builder = new StringBuilder(text.Length);
        foreach (char c in text)
        {
            if (c == '"' || c == '\\')
            {
                builder.Append('\\').Append(c);
            }
            else if (c < ' ')
            {
                builder.Append("\\u").Append(((int)c).ToString("x4"));
            }
            else
            {
                builder.Append(c);
            }
        }
        return builder.ToString();
    }
}
