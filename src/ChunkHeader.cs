/// <summary>
/// Holds a set flag and three uint values, all false or zero by default.
/// </summary>
internal struct ChunkHeader
{
    public bool IsSet;
    public uint ValueA;
    public uint ValueB;
    public uint ValueC;
}
