sealed class PlayerLevelAdvancementController : IPlayerLevelAdvancementController
{
}
