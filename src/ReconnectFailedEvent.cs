using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// Reconnecting to the session failed; parameter 1 is the server's message.
/// </summary>
internal sealed class ReconnectFailedEvent : PhotonEventListener<string>
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.ReconnectFailed;
    }

    protected override void OnEventReceived(EventData eventData)
    {
        Dispatch((string)eventData.Parameters[1]);
    }
}
