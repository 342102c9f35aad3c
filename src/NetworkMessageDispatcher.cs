sealed class NetworkMessageDispatcher
{
}
