using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// The login to the session failed; parameter 1 is the server's message.
/// </summary>
internal sealed class LoginErrorEvent : PhotonEventListener<string>
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.LoginError;
    }

    protected override void OnEventReceived(EventData eventData)
    {
        Dispatch((string)eventData.Parameters[1]);
    }
}
