using System.Collections.Generic;

/// <summary>
/// Compares target types by value, so a dictionary keyed by TargetType does not box its keys.
/// </summary>
sealed class TargetTypeComparer : IEqualityComparer<TargetType>
{
    public bool Equals(TargetType x, TargetType y)
    {
        return x == y;
    }

    public int GetHashCode(TargetType targetType)
    {
        return (int)targetType;
    }
}
