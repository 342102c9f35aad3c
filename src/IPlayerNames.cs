internal interface IPlayerNames
{
}
