internal interface IPlayerSettings
{
}
