sealed class AudioListenerManager
{
}
