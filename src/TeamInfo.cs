using System.Collections.Generic;

/// <summary>
/// Keeps the collision grids registered through ITeamInfo.
/// </summary>
sealed class TeamInfo : ITeamInfo
{
    readonly Dictionary<TargetType, Dictionary<int, CollisionGrid>> _grids = new Dictionary<TargetType, Dictionary<int, CollisionGrid>>(new TargetTypeComparer());

    public void RegisterCollisionGrid(TargetType targetType, int machineId, CollisionGrid grid)
    {
        if (!_grids.ContainsKey(targetType))
        {
            _grids[targetType] = new Dictionary<int, CollisionGrid>();
        }
        _grids[targetType][machineId] = grid;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a machine that was never registered.
    /// </summary>
    public CollisionGrid GetCollisionGrid(TargetType targetType, int machineId)
    {
        return _grids[targetType][machineId];
    }
}
