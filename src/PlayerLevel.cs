sealed class PlayerLevel : IPlayerLevel
{
}
