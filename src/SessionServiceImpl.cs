/*
 * Every room and chat call builds an OperationRequest whose code is the RoomOperation byte and
 * whose parameters are the call's arguments keyed from 1. It hands a sender to RunWhenConnected
 * along with the call's onError. The reply goes to an Answer closure, which turns a non-zero
 * return code into an Exception carrying the server's debug message. Connection events flow the
 * other way: the overridden StartConnection, OnLobbyJoined and OnDisconnectedState fire the
 * registered reconnecting, connected or reconnected, and disconnected callbacks. _wasJoined tells
 * a first join from a rejoin. Accepted room names are kept in _rooms so that Leave can leave all
 * of them.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;

/// <summary>
/// The lobby client of the player's session: its events (platoon, slots, login errors) go to the
/// listeners registered on it. It is also the session's room connection: each room or chat call is
/// sent as an operation once the client is in its lobby, and its reply answers the call's callbacks.
/// </summary>
internal sealed class SessionServiceImpl : GameLobbyClient, IRoomConnection
{
    /// <summary>
    /// The operations of the room connection; each carries the call's arguments as parameters 1, 2, …
    /// in the order the call takes them.
    /// </summary>
    public enum RoomOperation : byte
    {
        /// <summary>
        /// JoinRoom is 110 and each following member takes the next code, so LeaveRoom is 111 and
        /// ReportUser is 117.
        /// </summary>
        JoinRoom = 110,
        LeaveRoom,
        ChannelMessage,
        Whisper,
        Command,
        MuteUser,
        FriendRequest,
        ReportUser
    }

    /// <summary>
    /// These callbacks are filled by the On… methods and nothing in this class removes them, so
    /// each registration fires on every later event of its kind.
    /// </summary>
    Action _onConnected;
    Action _onDisconnected;
    Action _onReconnecting;
    Action _onReconnected;
    /// <summary>
    /// Holds the callbacks of Disconnect calls still waiting for the peer to go down;
    /// OnDisconnectedState fires them once and then clears them.
    /// </summary>
    Action _onShutdown;
    /// <summary>
    /// Set on the first lobby join and never cleared, so every later join counts as a reconnect.
    /// </summary>
    bool _wasJoined;
    /// <summary>
    /// A name is added only when the server accepts the join; joining the same room twice records
    /// it twice.
    /// </summary>
    readonly List<string> _rooms = new List<string>();

    public SessionServiceImpl(string region) : base(region)
    {
    }

    public void OnConnected(Action callback)
    {
        _onConnected += callback;
    }

    public void OnDisconnected(Action callback)
    {
        _onDisconnected += callback;
    }

    public void OnReconnecting(Action callback)
    {
        _onReconnecting += callback;
    }

    public void OnReconnected(Action callback)
    {
        _onReconnected += callback;
    }

    public void Connect(Action<Exception> onError)
    {
        // RemoveCallback is run through RunWhenConnected, and a failure to get there reaches
        // onError.
        RunWhenConnected(RemoveCallback, onError);
    }

    public void JoinRoom(string roomName, Action<Exception> onError)
    {
        // The room name is recorded only when the reply's return code is 0; a refused join reaches
        // onError and leaves _rooms unchanged.
        Send(RoomOperation.JoinRoom, Answer(() => _rooms.Add(roomName), onError), onError, roomName);
    }

    public void Leave(Action<Exception> onError)
    {
        // Sends one LeaveRoom per recorded name and then clears the list before any reply arrives,
        // so a refused leave is only reported to onError. Clearing after the loop, not inside it,
        // avoids modifying the list while enumerating it.
        foreach (string roomName in _rooms)
            Send(RoomOperation.LeaveRoom, Answer(null, onError), onError, roomName);
        _rooms.Clear();
    }

    public void LeaveRoom(string roomName)
    {
        // Both a refusal and a transport error are only logged, since no caller callback exists
        // here.
        Send(RoomOperation.LeaveRoom, Answer(null, Utility.Console.LogException), Utility.Console.LogException, roomName);
    }

    public void SendChannelMessage(ServiceTask.ServiceTaskKind kind, string message, Action<Exception> onError, int channel)
    {
        // The kind is sent as its int value, so the parameters are 1 = kind, 2 = message and 3 =
        // channel.
        Send(RoomOperation.ChannelMessage, Answer(null, onError), onError, (int)kind, message, channel);
    }

    /// <summary>
    /// The server refuses a whisper with the chat reason as its (positive) return code.
    /// </summary>
    public void SendWhisper(ServiceTask.ServiceTaskKind kind, string receiver, string message, Action onSuccess, Action<ChatReasonCode> onFailed, Action<Exception> onError, bool notify)
    {
        Action<OperationResponse> answer = Answer(onSuccess, onError);
        Send(RoomOperation.Whisper, response =>
        {
            // A return code of 3 goes to onFailed as (ChatReasonCode)3. A code of 0 runs onSuccess
            // through the shared answer. A negative code reaches onError with the debug message.
            if (response.ReturnCode > 0)
                onFailed((ChatReasonCode)response.ReturnCode);
            else
                answer(response);
        }, onError, (int)kind, receiver, message, notify);
    }

    public void SendCommand(string command, string target, string argument, Action onSuccess, Action<Exception> onError)
    {
        Send(RoomOperation.Command, Answer(onSuccess, onError), onError, command, target, argument);
    }

    public void MuteUser(string userName, Action<Exception> onError)
    {
        Send(RoomOperation.MuteUser, Answer(null, onError), onError, userName);
    }

    /// <summary>
    /// The dispatcher gets the call as the tag, with the reply's parameters or the error as data.
    /// </summary>
    public void SendFriendRequest(string userName, IRequestDispatcher dispatcher)
    {
        // Unlike the other calls, this one builds its request inside the work given to
        // RunWhenConnected. Any non-zero return code, positive ones included, becomes an
        // Exception. A failure to connect is only logged and never reaches the dispatcher.
        RunWhenConnected(call => call.Send(Request(RoomOperation.FriendRequest, userName),
            response => dispatcher.Handle(call, response.ReturnCode == 0 ? (object)response.Parameters : new Exception(response.DebugMessage)),
            error => dispatcher.Handle(call, error)), Utility.Console.LogException);
    }

    public void ReportUser(NotificationKind kind, string userName, Action<Exception> onError, string reason, bool notify, int count)
    {
        // onError is not sent, so the parameters are 1 = kind as int, 2 = userName, 3 = reason, 4
        // = notify and 5 = count.
        Send(RoomOperation.ReportUser, Answer(null, onError), onError, (int)kind, userName, reason, notify, count);
    }

    public bool IsConnected()
    {
        // Reads only the transport peer's state, so this can be true before authentication or
        // before the lobby is joined.
        return loadBalancingPeer.PeerState == PeerStateValue.Connected;
    }

    public bool IsAuthenticated()
    {
        // Only the master-connected, joining and joined client states count; every other state
        // gives false.
        return State == ClientState.ConnectedToMaster || State == ClientState.Joining || State == ClientState.Joined;
    }

    public void Disconnect(Action onDisconnected)
    {
        // An already disconnected peer answers at once, without calling Shutdown.
        if (loadBalancingPeer.PeerState == PeerStateValue.Disconnected)
        {
            onDisconnected();
            return;
        }
        // The callback is queued before Shutdown so it is in place when the disconnected state
        // arrives; several pending Disconnect calls all fire together.
        _onShutdown += onDisconnected;
        Shutdown();
    }

    void Send(RoomOperation operation, Action<OperationResponse> onResponse, Action<Exception> onError, params object[] arguments)
    {
        // The request is built now, so the arguments are captured before the call waits for a
        // connection; Leave relies on this when it clears _rooms right after sending.
        ExitGames.Client.Photon.OperationRequest request = Request(operation, arguments);
        RunWhenConnected(call => call.Send(request, onResponse, onError), onError);
    }

    static ExitGames.Client.Photon.OperationRequest Request(RoomOperation operation, params object[] arguments)
    {
        var parameters = new Dictionary<byte, object>();
        // Argument i becomes parameter key i + 1: JoinRoom("lobby") gives the dictionary {1:
        // "lobby"}.
        for (int i = 0; i < arguments.Length; i++)
            parameters[(byte)(i + 1)] = arguments[i];
        return new ExitGames.Client.Photon.OperationRequest { OperationCode = (byte)operation, Parameters = parameters };
    }

    static Action<OperationResponse> Answer(Action onSuccess, Action<Exception> onError)
    {
        return response =>
        {
            // Any non-zero return code counts as an error here; a null onSuccess makes success
            // silent.
            if (response.ReturnCode != 0)
                onError(new Exception(response.DebugMessage));
            else if (onSuccess != null)
                onSuccess();
        };
    }

    protected override void StartConnection(string region, string appId, string applicationName, string appVersion)
    {
        // Only a connection started after a lobby has been joined once counts as reconnecting; the
        // first connect fires nothing here.
        if (_wasJoined && _onReconnecting != null)
            _onReconnecting();
        base.StartConnection(region, appId, applicationName, appVersion);
    }

    protected override void OnLobbyJoined()
    {
        // The base handling runs first. _wasJoined is read before it is set, so the first join
        // fires the connected callbacks and every later join fires the reconnected ones.
        base.OnLobbyJoined();
        Action joined = _wasJoined ? _onReconnected : _onConnected;
        _wasJoined = true;
        if (joined != null)
            joined();
    }

    /// <summary>
    /// Tells the disconnected callbacks once no attempt to reconnect is left running.
    /// </summary>
    protected override void OnDisconnectedState()
    {
        base.OnDisconnectedState();
        // While the base client is still connecting, no callback fires; they wait for a later
        // disconnected state.
        if (isConnecting)
            return;
        // The queued shutdown callbacks are taken and cleared before any callback runs, so each
        // runs once even if a callback starts a new Disconnect.
        Action shutdown = _onShutdown;
        _onShutdown = null;
        // Disconnected listeners run before the callers that asked for the disconnect.
        if (_onDisconnected != null)
            _onDisconnected();
        if (shutdown != null)
            shutdown();
    }

    /// <summary>
    /// These three overrides give the base client fixed texts for its app id keys and its label.
    /// </summary>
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
}
