internal interface IGameModeSettings
{
}
