/// <summary>
/// Counts of a cube's parts.
/// </summary>
static class CubeParts
{
    /// <summary>
    /// The number of faces of a cube: the CubeFace values before Other.
    /// </summary>
    public static int GetFaceCount()
    {
        return (int)CubeFace.Other;
    }
}
