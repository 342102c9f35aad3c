sealed class PlayerRankProvider
{
}
