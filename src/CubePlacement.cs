/// <summary>
/// Groups an index, a Byte3 position, a count and a validity flag.
/// </summary>
internal struct CubePlacement
{
    public int Index;
    public Byte3 Position;
    public int Count;
    public bool IsValid;
}
