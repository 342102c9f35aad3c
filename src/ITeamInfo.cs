/// <summary>
/// The collision grid of each machine, per target type.
/// </summary>
internal interface ITeamInfo
{
    void RegisterCollisionGrid(TargetType targetType, int machineId, CollisionGrid grid);
    CollisionGrid GetCollisionGrid(TargetType targetType, int machineId);
}
