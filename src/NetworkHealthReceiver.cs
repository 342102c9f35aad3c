sealed class NetworkHealthReceiver
{
}
