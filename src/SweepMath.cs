using UnityEngine;

/// <summary>
/// Converts between a target's local space and its cube grid, using the cube size TargetConfigs
/// gives for the target type. Grid cell (0,0,0) spans local 0 to one cube size on each axis.
/// </summary>
static class SweepMath
{
    public static Vector3 ToGridScale(Vector3 localPosition, TargetType targetType)
    {
        return localPosition * TargetConfigs.configs[targetType].inverseCubeSize;
    }

    public static float ToGridScale(float localLength, TargetType targetType)
    {
        return localLength * TargetConfigs.configs[targetType].inverseCubeSize;
    }

    /// <summary>
    /// The grid cell holding a local position.
    /// </summary>
    public static Int3 GetGridCell(Vector3 localPosition, TargetType targetType)
    {
        Vector3 grid = ToGridScale(localPosition, targetType);
        return new Int3(Mathf.FloorToInt(grid.x), Mathf.FloorToInt(grid.y), Mathf.FloorToInt(grid.z));
    }

    /// <summary>
    /// The local position of a grid coordinate: the cell's lower corner.
    /// </summary>
    public static Vector3 GetCubePosition(Byte3 gridPosition, TargetType targetType)
    {
        float cubeSize = TargetConfigs.configs[targetType].cubeSize;
        return new Vector3(gridPosition.x * cubeSize, gridPosition.y * cubeSize, gridPosition.z * cubeSize);
    }

    /// <summary>
    /// The local position of the centre of the cube's top face.
    /// </summary>
    public static Vector3 GetCubeTopPosition(Byte3 gridPosition, TargetType targetType)
    {
        TargetConfigs.TargetConfig config = TargetConfigs.configs[targetType];
        return GetCubePosition(gridPosition, targetType) + new Vector3(config.halfCubeSize, config.cubeSize, config.halfCubeSize);
    }
}
