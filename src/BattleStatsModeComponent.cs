sealed class BattleStatsModeComponent : IBattleStatsMode
{
}
