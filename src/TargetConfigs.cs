/*
 * Holds the cube size for each target type, built once by the static constructor. Each entry also
 * precomputes half the size and its inverse.
 */
using System.Collections.Generic;

static class TargetConfigs
{
    public static Dictionary<TargetType, TargetConfig> configs;

    static TargetConfigs()
    {
        // The table uses a custom comparer for TargetType keys. Looking up a type with no entry
        // throws KeyNotFoundException.
        var table = new Dictionary<TargetType, TargetConfig>(new TargetTypeComparer());
        table.Add(TargetType.Player, new TargetConfig(0.2f));
        table.Add(TargetType.TeamBase, new TargetConfig(0.1f));
        table.Add(TargetType.FusionTower, new TargetConfig(0.1f));
        configs = table;
    }

    internal struct TargetConfig
    {
        public float cubeSize;
        public float halfCubeSize;
        public float inverseCubeSize;

        /// <summary>
        /// Derived values are fixed when the struct is built. For example, 0.2 gives a half size of
        /// 0.1 and an inverse of 5. A value of 0 would give an infinite inverse.
        /// </summary>
        public TargetConfig(float configValue)
        {
            cubeSize = configValue;
            halfCubeSize = cubeSize * 0.5f;
            inverseCubeSize = 1f / cubeSize;
        }
    }
}
