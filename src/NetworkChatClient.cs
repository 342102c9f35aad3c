sealed class NetworkChatClient
{
}
