internal interface IPlayerLevel
{
}
