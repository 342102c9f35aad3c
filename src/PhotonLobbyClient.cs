using ExitGames.Client.Photon;
using ExitGames.Client.Photon.LoadBalancing;
#if !UNITY_WSA 
#endif
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Svelto.Tasks;

internal abstract class PhotonLobbyClient : LoadBalancingClient
{
    protected List<WeakReference> listeners;
    protected List<PendingCall> pendingCalls;
    protected bool isConnecting;
    protected Action onConnected;
    protected Action onFailed;
    readonly string appId;
    readonly string region;
    private MultiThreadRunner runner;
    GameObject _gameObject;
    int reconnectAttempts;
    DateTime lastServiceCallTime;
    protected bool isStopping;
    private readonly object lobbyLock;
    private PhotonConnectionMonobehavior _connectionMonobehavior;
    private Exception connectionError;
    private Action unexpectedDisconnectHandlers;
    private Action lobbyJoinedHandlers;

    protected abstract string GetFallbackAppIdKey();
    protected abstract string GetAppIdKey();
    protected abstract string GetClientLabel();
    protected abstract string GetAppVersion();
    protected abstract int GetServiceIntervalMs();
    protected abstract int GetKeepAliveSleepMs();
    protected abstract int GetPingIntervalMs();
    protected abstract int GetAckIntervalMs();
    protected abstract int GetMaxReconnectAttempts();
    protected abstract int GetReserveCount();
    protected abstract byte GetErrorEventCode();
    protected abstract byte GetMaxPlayers();
    protected abstract int GetEmptyRoomTtl();
    protected abstract void OnConnectedState();

    protected PhotonLobbyClient(string region, ConnectionProtocol connectionProtocol = ConnectionProtocol.Udp, bool createConnection = true) : base(connectionProtocol)
    {
        listeners = new List<WeakReference>();
        pendingCalls = new List<PendingCall>();
        lobbyLock = new object();

        if (!ConfigStore.IsLoaded() || !ConfigStore.TryGetValue(GetAppIdKey(), out appId))
        {
            if (!FallbackConfig.TryGet<string>(GetFallbackAppIdKey(), out appId))
                throw new Exception("Cloud Server does not exist. cloudServer Name is " + GetClientLabel());
        }
        this.region = region;
        reconnectAttempts = 0;

        this.OnStateChangeAction = OnStateChanged;

        if (createConnection)
            StartConnection(region, appId, GetClientLabel(), GetAppVersion());
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddUnexpectedDisconnectHandler(Action handler)
    {
        unexpectedDisconnectHandlers += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveUnexpectedDisconnectHandler(Action handler)
    {
        unexpectedDisconnectHandlers -= handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLobbyJoinedHandler(Action handler)
    {
        lobbyJoinedHandlers += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLobbyJoinedHandler(Action handler)
    {
        lobbyJoinedHandlers -= handler;
    }

    public bool IsInLobby()
    {
        return State == ClientState.Joined;
    }

    public string ResolveRegion()
    {
        if (!string.IsNullOrEmpty(region))
            return region;

        return AppContext.GetInstance().GetRegion();
    }

    void CreateGameObject()
    {
        if (_gameObject != null) return;

        _gameObject = new GameObject("_ConnectionMonobehavior_" + GetType() + "_Helper");

        UnityEngine.Object.DontDestroyOnLoad(_gameObject);

        _connectionMonobehavior = _gameObject.AddComponent<PhotonConnectionMonobehavior>();
        _connectionMonobehavior.OnDestroyActions += OnRunnerDestroyed;
    }

    public void RunWhenConnected(Action<PendingCall> onSuccess, Action<Exception> onError)
    {
        if (IsInLobby())
        {
            var call = new PendingCall(this);
            pendingCalls.Add(call);
            onSuccess(call);
        }
        else
        {
            onConnected += () => RunWhenConnected(onSuccess, onError);
            if (onError != null)
                onFailed += () => onError(GetConnectionError());
            Reconnect();
        }
    }

    private Exception GetConnectionError()
    {
        if (connectionError != null)
            return connectionError;

        if (DisconnectedCause != DisconnectCause.None)
            return new Exception(string.Format(StringLookup.Get(1840005166), GetClientLabel(), DisconnectedCause));

        return new Exception(string.Format(StringLookup.Get(1840005205), GetClientLabel()));
    }

    public void RegisterListener(EventListener listener)
    {
        listeners.Add(new WeakReference(listener));
    }

    public void Reconnect()
    {
        if (!isConnecting)
        {
            reconnectAttempts = 0;
            StartConnection(ResolveRegion(), appId, GetClientLabel(), GetAppVersion());
        }
    }

    public void UnregisterListener(NetworkListener listener)
    {
        listeners.Remove(listeners.Find(reference => reference.Target == (object)listener));
    }

    public void RemoveCallback(PendingCall call)
    {
        pendingCalls.Remove(call);
    }

    public void OnRunnerDestroyed()
    {
        Shutdown();
    }

    public void Shutdown()
    {
        isStopping = true;
        base.Disconnect();

        if (runner != null)
        {
            runner.StopAllCoroutines();
            runner = null;
        }

        listeners.Clear();
    }

    public void SendOperation(ExitGames.Client.Photon.OperationRequest request, Action<Exception> onError, bool encrypt, byte channelId)
    {
        if (IsInLobby())
            SendOperationInternal(request, onError, encrypt, channelId);
        else
            onError(new Exception(StringLookup.Get(1840005247) + GetClientLabel()));
    }

    public void AddOnConnected(Action action)
    {
        onConnected += action;
    }

    protected void FailConnection(Exception error)
    {
        isConnecting = false;
        isStopping = true;
        connectionError = error;
        Shutdown();
    }

    protected virtual void OnLobbyJoined()
    {
        isConnecting = false;
        Utility.Console.Log(GetClientLabel() + StringLookup.Get(1840005271));
        onFailed = null;
        reconnectAttempts = 0;

        for (int i = 0; i < listeners.Count; i++)
        {
            var receiver = listeners[i].Target as NetworkListener;

            if (receiver != null)
                receiver.ConnectToRoom();
        }

        if (onConnected != null)
            onConnected();

        onConnected = null;
        onFailed = null;

        if (lobbyJoinedHandlers != null)
            lobbyJoinedHandlers();
    }

    protected virtual void OnDisconnectedState()
    {
        if (isConnecting && reconnectAttempts < MaxReconnectAttempts())
        {
            reconnectAttempts++;
            ReconnectWithStoredSettings();
            return;
        }

        if (!isStopping && unexpectedDisconnectHandlers != null)
            unexpectedDisconnectHandlers();

        if (runner != null)
        {
            runner.StopAllCoroutines();
            runner = null;
        }

        for (int i = 0; i < listeners.Count; i++)
        {
            var receiver = listeners[i].Target as NetworkListener;

            if (receiver != null)
                receiver.DisconnectFromRoom();
        }

        for (int i = 0; i < pendingCalls.Count; i++)
            pendingCalls[i].Cancel();

        pendingCalls.Clear();

        isConnecting = false;

        if (onFailed != null)
            onFailed();

        onFailed = null;
        onConnected = null;

        if (_gameObject != null)
        {
            UnityEngine.Object.Destroy(_gameObject);
            _gameObject = null;
            _connectionMonobehavior = null;
        }

        if (!isStopping)
            Utility.Console.LogError(string.Format(StringLookup.Get(1840005290), GetClientLabel(), DisconnectedCause));
    }

    private int MaxReconnectAttempts()
    {
        return GetMaxReconnectAttempts();
    }

    private void OnStateChanged(ClientState state)
    {
        switch (state)
        {
            case ClientState.ConnectedToMaster:
                OnConnectedState();
                break;
            case ClientState.Joined:
                OnLobbyJoined();
                break;
            case ClientState.Disconnected:
                OnDisconnectedState();
                break;
        }
    }

    protected void ReconnectWithStoredSettings()
    {
        StartConnection(region, appId, GetClientLabel(), GetAppVersion());
    }

    protected virtual void StartConnection(string region, string appId, string applicationName, string appVersion)
    {
        isStopping = false;
        isConnecting = true;
        AutoJoinLobby = false;

        if (Connect(appId, applicationName, appVersion, region, new AuthenticationValues() { AuthParameters = GetAuthToken() }))
        {
            Utility.Console.Log(StringLookup.Get(1840009210) + GetClientLabel());

            CreateGameObject();
            // A reconnect keeps the helper, so its earlier service routine is stopped first.
            _connectionMonobehavior.StopAllCoroutines();
            _connectionMonobehavior.StartCoroutine(ServiceRoutine());

            if (runner == null)
            {
                runner = new MultiThreadRunner();
                runner.StartCoroutine(KeepAliveRoutine());
            }

            loadBalancingPeer.TimePingInterval = GetPingIntervalMs();
        }
        else
        {
            Utility.Console.LogWarning("Unable to establish a connection.");
            isConnecting = false;

            if (onFailed != null)
                onFailed();

            onFailed = null;
            onConnected = null;
        }
    }

    protected void TryJoinRandomRoom()
    {
        if (OpJoinRandomRoom(new ExitGames.Client.Photon.Hashtable(), GetMaxPlayers()))
        {
            Utility.Console.Log("OpJoinRandomRoom-" + GetClientLabel());
        }
    }

    protected virtual string GetAuthToken()
    {
        return Authentication.User.Instance().AuthToken;
    }

    private IEnumerator ServiceRoutine()
    {
        while (true)
        {
            if ((DateTime.Now - lastServiceCallTime).TotalMilliseconds > GetServiceIntervalMs())
            {
                Service();
                lock (lobbyLock)
                    lastServiceCallTime = DateTime.Now;
            }
            yield return null;
        }
    }

    private IEnumerator KeepAliveRoutine()
    {
        while (true)
        {
            DateTime lastSentTime;
            lock (lobbyLock)
                lastSentTime = lastServiceCallTime;

            if ((DateTime.Now - lastSentTime).TotalMilliseconds > GetAckIntervalMs())
                loadBalancingPeer.SendAcksOnly();

            System.Threading.Thread.Sleep(GetKeepAliveSleepMs());
            yield return null;
        }
    }

    private void SendOperationInternal(ExitGames.Client.Photon.OperationRequest request, Action<Exception> onError, bool encrypt, byte channelId)
    {
        bool sent = false;
        if (encrypt)
            sent = loadBalancingPeer.OpCustom(request.OperationCode, request.Parameters, true, channelId, encrypt);
        else
            sent = loadBalancingPeer.OpCustom(request.OperationCode, request.Parameters, true);

        if (!sent)
        {
            Utility.Console.LogWarning(StringLookup.Get(1840005417));
            onError(new Exception(StringLookup.Get(1840005448)));
        }
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        if (operationResponse.Parameters.ContainsKey(0))
        {
            for (int i = 0; i < pendingCalls.Count; i++)
                pendingCalls[i].OnOperationResponse(operationResponse);
        }

        if (operationResponse.ReturnCode == ErrorCode.NoRandomMatchFound || operationResponse.ReturnCode == ErrorCode.GameFull)
        {
            string name = Guid.NewGuid().ToString();
            Utility.Console.Log("Creating unique room name to ensure room creation: " + name);
            this.OpCreateRoom(name, new RoomOptions() { MaxPlayers = GetMaxPlayers(), EmptyRoomTtl = GetEmptyRoomTtl() }, (TypedLobby)null);
            return;
        }

        if (operationResponse.ReturnCode == ErrorCode.GameIdAlreadyExists)
        {
            Utility.Console.LogError("Not sure what this is for...");
        }

        if (operationResponse.OperationCode == OperationCode.JoinGame && operationResponse.ReturnCode != 0)
        {
            Utility.Console.LogError(string.Format("Photon disconnecting post operation error... {0}ReturnCode:{1}", GetClientLabel(), operationResponse.ReturnCode));
            Shutdown();
        }

        base.OnOperationResponse(operationResponse);
    }

    public override void OnEvent(EventData photonEvent)
    {
        if (photonEvent.Code == GetErrorEventCode())
        {
            isStopping = true;
            Shutdown();

            ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringLookup.Get(1840005630))
                .Replace("%GAMENAME%", GetClientLabel()), StringTableBase<StringTable>.Instance.GetString(StringLookup.Get(1840004646))
                , StringTableBase<StringTable>.Instance.GetString(StringLookup.Get(1840050762)), SessionActions.QuitGame)
            , null, true);

            return;
        }

        var receiversToBeRemoved = new List<WeakReference>();
        for (int i = 0; i < listeners.Count; i++)
        {
            var receiver = listeners[i].Target as NetworkListener;

            if (receiver != null)
                receiver.onPhotonEvent(photonEvent);
            else
            {
                Utility.Console.LogWarning("receiver should not be null");
                receiversToBeRemoved.Add(listeners[i]);
            }
        }

        for (int i = 0; i < receiversToBeRemoved.Count; i++)
        {
            listeners.Remove(receiversToBeRemoved[i]);
        }

        base.OnEvent(photonEvent);
    }

    public override void DebugReturn(DebugLevel level, string message)
    {
        switch (level)
        {
            case DebugLevel.WARNING:
                Utility.Console.LogWarning("Photon " + GetClientLabel() + " Warning: " + message);
                break;

            case DebugLevel.ERROR:
                Utility.Console.LogError(message);
                ErrorReporter.ReportError(message, null, null, null);
                break;
        }

    }

    private class PhotonConnectionMonobehavior : MonoBehaviour
    {

        public Action OnDestroyActions;

        private void OnDestroy()
        {
            if (OnDestroyActions != null)
            {
                OnDestroyActions();
                OnDestroyActions = null;
            }
        }
    }
}
