internal interface IPlayerLevelAdvancementController
{
}
