using System;
using UnityEngine;

/// <summary>
/// Masks each listed word in a text with asterisks, whatever its case.
/// </summary>
[Serializable]
public sealed class ProfanityFilter
{
    [SerializeField]
    string[] words = new string[0];

    public string Filter(string text)
    {
        foreach (string word in words)
        {
            int index = text.IndexOf(word, StringComparison.OrdinalIgnoreCase);
            while (index >= 0)
            {
                text = text.Substring(0, index) + new string('*', word.Length) + text.Substring(index + word.Length);
                index = text.IndexOf(word, index + word.Length, StringComparison.OrdinalIgnoreCase);
            }
        }
        return text;
    }
}
