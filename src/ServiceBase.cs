/// <summary>
/// A service reached through a Photon lobby client that is made on first use. The server connection
/// keeps its client in _serviceConnection; the session service keeps its client in SessionConnection, which is the
/// session's connection (PhotonSession.connection), so that dropping the session makes the next use
/// connect anew. It is the context of the tasks run on its client.
/// </summary>
internal abstract class ServiceBase : IServiceContext
{
    protected PhotonLobbyClient _serviceConnection;

    protected PhotonLobbyClient SessionConnection
    {
        get { return PhotonSession.connection; }
        set { PhotonSession.connection = value; }
    }
}
