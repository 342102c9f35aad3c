internal interface IGameStatsProvider
{
}
