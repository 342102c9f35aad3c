/// <summary>
/// A player in a room: the values it was created with.
/// </summary>
abstract class PlayerEntry
{
    protected PlayerEntry(string name, int playerid, bool isReady, bool isDisconnected, bool isVip, bool isMuted, string clientChallengeData, bool isLocked, ServerConnectionState connectionState, int squadId, bool isSpectator)
    {
    }

    public abstract bool IsPersistent { get; }
}
