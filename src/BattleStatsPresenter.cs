sealed class BattleStatsPresenter
{
}
