sealed class PlayerNames : IPlayerNames
{
}
