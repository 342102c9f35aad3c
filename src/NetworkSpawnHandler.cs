sealed class NetworkSpawnHandler
{
}
