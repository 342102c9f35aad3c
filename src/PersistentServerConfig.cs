/// <summary>
/// A player entry that always reports itself as not persistent.
/// </summary>
sealed class PersistentServerConfig : PlayerEntry
{
    public override bool IsPersistent
    {
        get
        {
            return false;
        }
    }

    public PersistentServerConfig(string name, int playerid, bool isReady, bool isDisconnected, bool isVip, bool isMuted, string clientChallengeData, bool isLocked, ServerConnectionState connectionState, int squadId, bool isSpectator) : base(name, playerid, isReady, isDisconnected, isVip, isMuted, clientChallengeData, isLocked, connectionState, squadId, isSpectator)
    {
    }
}
