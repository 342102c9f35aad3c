sealed class GameStatsProvider : IGameStatsProvider
{
}
