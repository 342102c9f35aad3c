/// <summary>
/// A row of the level-up table: the level it starts from and the bonus points it gives.
/// </summary>
internal sealed class LevelUpData
{
    public readonly uint levelFrom;
    public readonly uint bonusCallingPoints;

    public LevelUpData(uint levelFrom, uint bonusCallingPoints)
    {
        this.levelFrom = levelFrom;
        this.bonusCallingPoints = bonusCallingPoints;
    }
}
