sealed class NetworkPlayerRegistry
{
}
