/// <summary>
/// The kinds of target a machine can hit. Player is 0, so default(TargetType) is Player.
/// </summary>
public enum TargetType
{
    Player,
    TeamBase,
    FusionTower,
    /// <summary>
    /// Not a target: ground and scenery.
    /// </summary>
    None
}
