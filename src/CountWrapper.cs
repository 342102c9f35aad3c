/// <summary>
/// Holds a mutable unsigned count that can be shared by reference.
/// </summary>
internal sealed class CountWrapper
{
    public uint Value;

    public CountWrapper(uint value)
    {
        Value = value;
    }
}
