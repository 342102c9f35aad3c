/// <summary>
/// A tower or team base that spawned or was destroyed: its id, its owner, its target type and the
/// built tower.
/// </summary>
internal sealed class TowerStateEvent
{
    public readonly int towerId;
    public readonly int ownerId;
    public readonly TargetType targetType;
    public readonly TowerBuildData tower;

    public TowerStateEvent(int towerId, int ownerId, bool isLocalTeam, TargetType targetType, TowerBuildData tower, object spawnSettings)
    {
        this.towerId = towerId;
        this.ownerId = ownerId;
        this.targetType = targetType;
        this.tower = tower;
    }
}
