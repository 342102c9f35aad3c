using System;
using ExitGames.Client.Photon;
using Svelto.Factories;

/// <summary>
/// The lobby client of the game's Photon server. The Photon requests (ServiceRequestBase) go
/// through it: each runs as a pending call once the client is in its room, reconnecting first when
/// it is not. Its fatal error window is built with the factory it is given.
/// </summary>
internal sealed class ServerConnectionImpl : PhotonLobbyClient
{
    public ServerConnectionImpl(IGameObjectFactory gameObjectFactory) : base(AppContext.GetInstance().GetRegion())
    {
        ErrorWindow.Init(gameObjectFactory);
        ServiceRequestBase.sendOperation = SendRequest;
    }

    void SendRequest(ExitGames.Client.Photon.OperationRequest request, Action<OperationResponse> onResponse, Action<Exception> onError)
    {
        RunWhenConnected(call => call.Send(request, onResponse, onError), onError);
    }

    protected override string GetFallbackAppIdKey()
    {
        return "ServerAppIdFallback";
    }

    protected override string GetAppIdKey()
    {
        return "ServerAppId";
    }

    protected override string GetClientLabel()
    {
        return "Server";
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
