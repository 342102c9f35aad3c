sealed class NetworkKillHandler
{
}
