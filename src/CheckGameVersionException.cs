using System;

/// <summary>
/// Every message starts with CODE_ERROR, so handlers can recognise these by that prefix.
/// </summary>
internal sealed class CheckGameVersionException : Exception
{
    public static readonly string CODE_ERROR = "CheckGameVersion: ";

    public CheckGameVersionException(string message) : base(CODE_ERROR + message)
    {
    }
}
