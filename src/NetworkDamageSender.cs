sealed class NetworkDamageSender
{
}
