/// <summary>
/// Says whether battle stats are shown or hidden, with an undefined state as the third value.
/// </summary>
public enum BSMode
{
    ShowBattleStats,
    HideBattleStats,
    undefined
}
