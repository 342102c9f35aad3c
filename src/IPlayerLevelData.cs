internal interface IPlayerLevelData
{
}
