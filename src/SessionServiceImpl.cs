/// <summary>
/// The lobby client of the player's session: its events (platoon, slots, login errors) go to the
/// listeners registered on it.
/// </summary>
internal sealed class SessionServiceImpl : PhotonLobbyClient
{
    public SessionServiceImpl(string region) : base(region)
    {
    }

    protected override string GetFallbackAppIdKey()
    {
        return "SessionAppIdFallback";
    }

    protected override string GetAppIdKey()
    {
        return "SessionAppId";
    }

    protected override string GetClientLabel()
    {
        return "Session";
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
