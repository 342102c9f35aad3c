/// <summary>
/// The connection settings the game's two lobby clients (the server connection and the player's
/// session) share; each names its own app id keys and label.
/// </summary>
internal abstract class GameLobbyClient : PhotonLobbyClient
{
    protected GameLobbyClient(string region) : base(region)
    {
    }

    protected override string GetAppVersion()
    {
        return "1.0";
    }

    /// <summary>
    /// Serviced every frame.
    /// </summary>
    protected override int GetServiceIntervalMs()
    {
        return 0;
    }

    protected override int GetKeepAliveSleepMs()
    {
        return 1;
    }

    protected override int GetPingIntervalMs()
    {
        return 1000;
    }

    protected override int GetAckIntervalMs()
    {
        return 1000;
    }

    protected override int GetMaxReconnectAttempts()
    {
        return 3;
    }

    protected override int GetReserveCount()
    {
        return 1;
    }

    protected override byte GetErrorEventCode()
    {
        return 100;
    }

    /// <summary>
    /// No limit.
    /// </summary>
    protected override byte GetMaxPlayers()
    {
        return 0;
    }

    protected override int GetEmptyRoomTtl()
    {
        return 0;
    }

    protected override void OnConnectedState()
    {
        TryJoinRandomRoom();
    }
}
