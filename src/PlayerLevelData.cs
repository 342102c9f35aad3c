sealed class PlayerLevelData : IPlayerLevelData
{
}
