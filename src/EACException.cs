using System;

/// <summary>
/// An anti-cheat error; its code marks the texts of these errors.
/// </summary>
internal sealed class EACException : Exception
{
    public static readonly string CODE_ERROR = "EAC: ";
}
