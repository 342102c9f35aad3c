internal interface IBattleStatsMode
{
}
