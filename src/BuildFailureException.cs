/*
 * Exception for a failed build, whose message is fetched from the string lookup by a fixed key.
 */
using System;

internal sealed class BuildFailureException : Exception
{
    public BuildFailureException() : base(StringLookup.Get(1840000492))
    {
    }
}
