/// <summary>
/// Lazily created single instance that wraps a lobby connection. Either Request or GetConnection
/// builds the inherited _serviceConnection on first use from the app's game object factory. Request
/// hands its callbacks to that connection to run once it is connected, and GetConnection returns
/// the connection as a PhotonLobbyClient.
/// </summary>
sealed class ServerConnection : ServiceBase
{
    static ServerConnection _instance;

    ServerConnection()
    {}

    public static ServerConnection GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ServerConnection();
        }
        return _instance;
    }

    public void Request(System.Action<PendingCall> callback, System.Action<System.Exception> exception)
    {
        if (_serviceConnection == null) 
        {
            _serviceConnection = new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory());
        }

        _serviceConnection.RunWhenConnected(callback, exception);
    }

    public PhotonLobbyClient GetConnection()
    {
        if (_serviceConnection == null) {
            _serviceConnection = new ServerConnectionImpl(AppContext.GetInstance().GetGameObjectFactory());
        }
        return _serviceConnection as ServerConnectionImpl;
    }
}
