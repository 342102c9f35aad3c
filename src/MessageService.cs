using Fabric;

/// <summary>
/// Plays the audio events it is handed through Fabric.
/// </summary>
internal sealed class MessageService
{
    public void PlayAudioEvent(string audioEvent)
    {
        EventManager.Instance.PostEvent(audioEvent);
    }
}
