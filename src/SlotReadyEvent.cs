using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

/// <summary>
/// A player is ready for a slot: parameters 1 to 4 are the player id, display name, user name and
/// team.
/// </summary>
internal sealed class SlotReadyEvent : PhotonEventListener<SlotAssignment>
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.SlotReady;
    }

    protected override void OnEventReceived(EventData eventData)
    {
        Dispatch(new SlotAssignment((uint)eventData.Parameters[1], (string)eventData.Parameters[2],
            (string)eventData.Parameters[3], (int)eventData.Parameters[4]));
    }
}
