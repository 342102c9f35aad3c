/// <summary>
/// An int grid coordinate; it can leave the 0..255 range that Byte3 holds.
/// </summary>
public struct Int3
{
    public int x;
    public int y;
    public int z;

    public Int3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    /// <summary>
    /// Each component is cut to its low byte, so keep it within 0..255 first.
    /// </summary>
    public static explicit operator Byte3(Int3 position)
    {
        return new Byte3(unchecked((byte)position.x), unchecked((byte)position.y), unchecked((byte)position.z));
    }
}
