using System;
using ExitGames.Client.Photon;
using Svelto.Factories;

/// <summary>
/// The lobby client of the game's Photon server. The Photon requests (ServiceRequestBase) go
/// through it: each runs as a pending call once the client is in its room, reconnecting first when
/// it is not. Its fatal error window is built with the factory it is given.
/// </summary>
internal sealed class ServerConnectionImpl : GameLobbyClient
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
}
