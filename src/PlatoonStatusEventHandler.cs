/*
 * Listens for the platoon member status event. It updates that member's state in the shared
 * platoon when the local player is in one, then dispatches a clone of the platoon to subscribers.
 */
using System;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

sealed class PlatoonStatusEventHandler : PhotonEventListener<NetworkStatus>
{
    public override SocialEventCode EventCode()
    {
        return SocialEventCode.PlatoonMemberStatusChanged;
    }

    protected override void OnEventReceived(EventData eventData)
    {
        // Parameter 1 is read as the member name, and parameter 3 is read as an int and cast to
        // the queue entry state.
        string memberName = (string)eventData.Parameters[1];
        QueueEntry.QueueEntryState memberStatus = (QueueEntry.QueueEntryState)(int)eventData.Parameters[3];

        if (PhotonSession.platoon.IsInPlatoon())
        {
            PhotonSession.platoon.SetMemberStatus(memberName, memberStatus);
        }

        // The clone is dispatched even when the player is not in a platoon, so listeners still get
        // an update.
        Dispatch((NetworkStatus)PhotonSession.platoon.Clone());
    }

    internal void AddListener(Action<NetworkStatus> onStatusChanged)
    {
        Subscribe(onStatusChanged);
    }
}
