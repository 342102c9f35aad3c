/// <summary>
/// Holds a count, total, minimum and maximum as uint fields.
/// </summary>
internal struct StatsSnapshot
{
    public uint Count;
    public uint Total;
    public uint Minimum;
    public uint Maximum;
}
