/// <summary>
/// Holds a name with a uint value and a uint maximum.
/// </summary>
internal struct NamedValue
{
    internal string Name;
    internal uint Value;
    internal uint Max;
}
