/// <summary>
/// Counts of a cube's parts.
/// </summary>
static class yf
{
    /// <summary>
    /// The number of faces of a cube: the CubeFace values before Other.
    /// </summary>
    public static int kzs()
    {
        return (int)CubeFace.Other;
    }
}
