// Stand-in for Photon's LoadBalancing client (ExitGames.Client.Photon.LoadBalancing): the client
// keeps its connection state for real (connect, authenticate, join or create a room, disconnect)
// and its operations are answered by the handlers registered on the in-process PhotonServer.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public enum ClientState
    {
        Uninitialized,
        ConnectingToMasterserver,
        Authenticating,
        ConnectedToMaster,
        Joining,
        Joined,
        Disconnecting,
        Disconnected
    }

    public enum DisconnectCause
    {
        None,
        InvalidAuthentication
    }

    public class ErrorCode
    {
        public const int NoRandomMatchFound = 32760;
        public const int GameFull = 32765;
        public const int GameIdAlreadyExists = 32766;
    }

    public class OperationCode
    {
        public const byte Authenticate = 230;
        public const byte JoinGame = 226;
        public const byte CreateGame = 227;
        public const byte JoinRandomGame = 225;
        public const byte RaiseEvent = 253;
    }

    /// <summary>
    /// The parameter keys of the operations this client sends. Max players travels inside
    /// GameProperties under the key (byte)255.
    /// </summary>
    public class ParameterCode
    {
        public const byte RoomName = 255;
        public const byte GameProperties = 248;
        public const byte EmptyRoomTTL = 236;
        public const byte ApplicationId = 224;
        public const byte AppVersion = 220;
        public const byte ClientAuthenticationParams = 216;
        public const byte Region = 210;
        public const byte Code = 244;
        public const byte Data = 245;
    }

    public class AuthenticationValues
    {
        public string AuthParameters;
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
        public int EmptyRoomTtl;
    }

    public class TypedLobby
    {
    }

    public class LoadBalancingPeer : PhotonPeer
    {
        public LoadBalancingPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType)
        {
        }
    }

    public class LoadBalancingClient : IPhotonPeerListener
    {
        public LoadBalancingPeer loadBalancingPeer;
        public System.Action<ClientState> OnStateChangeAction;
        ClientState _state = ClientState.Uninitialized;
        string _applicationName;
        string _appVersion;
        string _region;
        AuthenticationValues _authValues;

        public LoadBalancingClient(ConnectionProtocol protocol = ConnectionProtocol.Udp)
        {
            loadBalancingPeer = new LoadBalancingPeer(this, protocol);
            // AutoJoinLobby is set but never read. After authentication the state stops at
            // ConnectedToMaster, whereas Photon's client goes on to join the default lobby when it
            // is true.
            AutoJoinLobby = true;
        }

        public bool AutoJoinLobby { get; set; }
        public DisconnectCause DisconnectedCause { get; protected set; }

        public ClientState State
        {
            get { return _state; }
            protected set
            {
                _state = value;
                if (OnStateChangeAction != null)
                    OnStateChangeAction(value);
            }
        }

        /// <summary>
        /// Starts connecting; the server address is only kept. Once connected the client
        /// authenticates, and the Authenticate handler's answer decides between ConnectedToMaster
        /// and Disconnected.
        /// </summary>
        public virtual bool Connect(string serverAddress, string applicationName, string appVersion, string region, AuthenticationValues authValues)
        {
            if (!loadBalancingPeer.Connect(serverAddress, applicationName))
                return false;
            _applicationName = applicationName;
            _appVersion = appVersion;
            _region = region;
            _authValues = authValues;
            DisconnectedCause = DisconnectCause.None;
            State = ClientState.ConnectingToMasterserver;
            return true;
        }

        public void Disconnect()
        {
            if (State != ClientState.Disconnected)
            {
                State = ClientState.Disconnecting;
                loadBalancingPeer.Disconnect();
            }
        }

        public void Service()
        {
            loadBalancingPeer.Service();
        }

        public bool OpJoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
        {
            var properties = new Hashtable();
            // A null expectedCustomRoomProperties throws NullReferenceException here, where
            // Photon's client accepts null as no property filter.
            foreach (KeyValuePair<object, object> pair in expectedCustomRoomProperties)
                properties[pair.Key] = pair.Value;
            properties[(byte)255] = expectedMaxPlayers;
            return SendJoin(OperationCode.JoinRandomGame, new Dictionary<byte, object> { { ParameterCode.GameProperties, properties } });
        }

        /// <summary>
        /// The lobby argument is ignored here. Photon's client sends a given lobby's name and type
        /// with the request.
        /// </summary>
        public bool OpCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby lobby)
        {
            var parameters = new Dictionary<byte, object> { { ParameterCode.RoomName, roomName } };
            if (roomOptions != null)
            {
                parameters[ParameterCode.GameProperties] = new Hashtable { { (byte)255, roomOptions.MaxPlayers } };
                parameters[ParameterCode.EmptyRoomTTL] = roomOptions.EmptyRoomTtl;
            }
            return SendJoin(OperationCode.CreateGame, parameters);
        }

        bool SendJoin(byte operationCode, Dictionary<byte, object> parameters)
        {
            if (!loadBalancingPeer.OpCustom(operationCode, parameters, true))
                return false;
            State = ClientState.Joining;
            return true;
        }

        public virtual void DebugReturn(DebugLevel level, string message)
        {
            System.Diagnostics.Debug.WriteLine(message);
        }

        public virtual void OnOperationResponse(OperationResponse operationResponse)
        {
            switch (operationResponse.OperationCode)
            {
                case OperationCode.Authenticate:
                    if (operationResponse.ReturnCode == 0)
                        State = ClientState.ConnectedToMaster;
                    else
                    {
                        DebugReturn(DebugLevel.ERROR, "Authentication failed: " + operationResponse.DebugMessage);
                        DisconnectedCause = DisconnectCause.InvalidAuthentication;
                        Disconnect();
                    }
                    break;
                case OperationCode.JoinGame:
                case OperationCode.JoinRandomGame:
                case OperationCode.CreateGame:
                    if (operationResponse.ReturnCode == 0)
                        State = ClientState.Joined;
                    else if (State == ClientState.Joining)
                        State = ClientState.ConnectedToMaster;
                    break;
            }
        }

        public virtual void OnStatusChanged(StatusCode statusCode)
        {
            if (statusCode == StatusCode.Connect)
            {
                State = ClientState.Authenticating;
                loadBalancingPeer.OpCustom(OperationCode.Authenticate, new Dictionary<byte, object>
                {
                    { ParameterCode.ApplicationId, _applicationName },
                    { ParameterCode.AppVersion, _appVersion },
                    { ParameterCode.Region, _region },
                    { ParameterCode.ClientAuthenticationParams, _authValues != null ? _authValues.AuthParameters : null }
                }, true);
            }
            else
                State = ClientState.Disconnected;
        }

        /// <summary>
        /// Room and player events are not tracked here; subclasses take what they need.
        /// </summary>
        public virtual void OnEvent(EventData photonEvent)
        {
        }
    }
}
