sealed class ConnectionStatus
{
}
