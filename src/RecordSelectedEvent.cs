using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// A record was selected; parameter 1 is its id.
/// </summary>
internal sealed class RecordSelectedEvent : PhotonEventListener<int>
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.RecordSelected;
    }

    protected override void OnEventReceived(EventData eventData)
    {
        Dispatch((int)eventData.Parameters[1]);
    }
}
