/// <summary>
/// A service reached through a Photon lobby client that is made on first use. The server connection
/// keeps its client in _serviceConnection; the session service keeps its client in esr, which is the
/// session's connection (PhotonSession.connection), so that dropping the session makes the next use
/// connect anew.
/// </summary>
internal abstract class ServiceBase
{
    protected PhotonLobbyClient _serviceConnection;

    protected PhotonLobbyClient esr
    {
        get { return PhotonSession.connection; }
        set { PhotonSession.connection = value; }
    }
}
