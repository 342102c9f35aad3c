using System;
using System.Collections.Generic;
using PlayerIOClient;
using Svelto.Factories;

/// <summary>
/// The application's context across scenes: the PlayerIO game it signs in to, the client it
/// signed in with (a sign-in opens the client's service room, the connection the requests use),
/// and the region it plays in.
/// </summary>
internal sealed class AppContext
{
    const string GameIdKey = "PlayerIOGameId";
    const string ConnectionId = "public";
    const string ServiceRoomType = "Service";

    static AppContext _instance;

    Client _client;
    IGameObjectFactory _gameObjectFactory;

    public static AppContext GetInstance()
    {
        if (_instance == null)
            _instance = new AppContext();
        return _instance;
    }

    /// <summary>
    /// The PlayerIO game id, from the server config or else the fallback config.
    /// </summary>
    public string GetGameId()
    {
        string gameId;
        if (ConfigStore.IsLoaded() && ConfigStore.TryGetValue(GameIdKey, out gameId))
            return gameId;
        FallbackConfig.TryGet(GameIdKey, out gameId);
        return gameId;
    }

    public string GetRegion()
    {
        return AppSettingsCache.Region;
    }

    /// <summary>
    /// The PlayerIO user id of the signed-in client; null before sign-in.
    /// </summary>
    public string GetUserName()
    {
        return _client != null ? _client.ConnectUserId : null;
    }

    /// <summary>
    /// Signs in to PlayerIO with the user id and token the sign-in service gave.
    /// </summary>
    public void Authenticate(string userId, string authToken, Action<Client> onSuccess, Action<Exception> onError)
    {
        Connect(new Dictionary<string, string> { { "userId", userId }, { "auth", authToken } }, onSuccess, onError);
    }

    /// <summary>
    /// Signs in to PlayerIO with a plain user name and password.
    /// </summary>
    public void SimpleConnect(string username, string password, Action<Client> onSuccess, Action<Exception> onError)
    {
        Connect(new Dictionary<string, string> { { "username", username }, { "password", password } }, onSuccess, onError);
    }

    void Connect(Dictionary<string, string> authenticationArguments, Action<Client> onSuccess, Action<Exception> onError)
    {
        PlayerIO.Authenticate(GetGameId(), ConnectionId, authenticationArguments, null,
            client =>
            {
                _client = client;
                client.Multiplayer.CreateJoinRoom(client.ConnectUserId, ServiceRoomType, false, null, null,
                    connection =>
                    {
                        NetworkRequest.connection = connection;
                        onSuccess(client);
                    },
                    error => onError(error));
            },
            error => onError(error));
    }

    /// <summary>
    /// The client signed in with; null before sign-in.
    /// </summary>
    public Client GetClient()
    {
        return _client;
    }

    /// <summary>
    /// The factory of the objects kept across scenes, such as the server connection's error window;
    /// the application's start sets it.
    /// </summary>
    public IGameObjectFactory GetGameObjectFactory()
    {
        return _gameObjectFactory;
    }

    public void SetGameObjectFactory(IGameObjectFactory gameObjectFactory)
    {
        _gameObjectFactory = gameObjectFactory;
    }
}
