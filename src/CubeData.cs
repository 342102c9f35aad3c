internal sealed class CubeData {
    /// <summary>
    /// New instances start as chassis until the category is assigned otherwise.
    /// </summary>
    public CubeCategory Category = CubeCategory.Chassis;
}
