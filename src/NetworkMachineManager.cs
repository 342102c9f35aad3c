sealed class NetworkMachineManager
{
}
