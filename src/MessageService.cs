using Fabric;

/// <summary>
/// Plays the audio events it is handed (vtt) through Fabric.
/// </summary>
internal sealed class MessageService
{
    public void vtt(string audioEvent)
    {
        EventManager.Instance.PostEvent(audioEvent);
    }
}
