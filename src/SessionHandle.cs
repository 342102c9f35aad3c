using System;

/// <summary>
/// A scene's hold on the session: it listens to the session's lobby client until it is closed, and
/// tells its disconnected listeners when the client disconnects.
/// </summary>
internal sealed class SessionHandle : NetworkListener
{
    readonly PhotonLobbyClient _session;
    Action _onDisconnected;

    public SessionHandle(PhotonLobbyClient session)
    {
        _session = session;
        _session.RegisterListener(this);
    }

    public void AddDisconnectedListener(Action listener)
    {
        _onDisconnected += listener;
    }

    public void RemoveDisconnectedListener(Action listener)
    {
        _onDisconnected -= listener;
    }

    public void Close()
    {
        _session.UnregisterListener(this);
        DetachAllListeners();
    }

    public override void DisconnectFromRoom()
    {
        base.DisconnectFromRoom();
        if (_onDisconnected != null)
            _onDisconnected();
    }
}
