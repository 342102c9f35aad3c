/// <summary>
/// Advances a level using an OverclockerLevelData argument.
/// </summary>
internal interface IOverclockable
{
    void LevelUp(OverclockerLevelData levelData);
}
