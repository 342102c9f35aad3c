// Stand-in for the Photon client library (ExitGames.Client.Photon): operations, responses, events,
// and a PhotonPeer that hands each operation to the in-process PhotonServer instead of a network.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Udp,
        Tcp
    }

    public enum DebugLevel
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL
    }

    public enum StatusCode
    {
        Connect = 1024,
        Disconnect = 1025
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }

    public class OperationRequest
    {
        public byte OperationCode;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
    }

    /// <summary>
    /// Photon's Hashtable: a missing key reads as null.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get
            {
                object value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    /// <summary>
    /// The connection. Nothing leaves the process: the address is kept as state, operations go to
    /// PhotonServer, and what comes back waits in a queue until the owner calls Service, as replies
    /// wait for the next Service call on a real network.
    /// </summary>
    public class PhotonPeer
    {
        readonly IPhotonPeerListener _listener;
        readonly Queue<Action> _incoming = new Queue<Action>();

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            _listener = listener;
            UsedProtocol = protocolType;
        }

        public ConnectionProtocol UsedProtocol { get; private set; }
        public string ServerAddress { get; private set; }
        public PeerStateValue PeerState { get; private set; }
        /// <summary>
        /// This is only stored and no pings are ever sent, while Photon's peer pings the server at
        /// this interval.
        /// </summary>
        public int TimePingInterval { get; set; }

        public bool Connect(string serverAddress, string applicationName)
        {
            if (PeerState != PeerStateValue.Disconnected)
            {
                _listener.DebugReturn(DebugLevel.WARNING, "Connect() can't be called if peer is not Disconnected. Not connecting.");
                return false;
            }
            ServerAddress = serverAddress;
            PeerState = PeerStateValue.Connecting;
            Enqueue(() =>
            {
                PeerState = PeerStateValue.Connected;
                PhotonServer.Connected(this);
                _listener.OnStatusChanged(StatusCode.Connect);
            });
            return true;
        }

        public void Disconnect()
        {
            if (PeerState == PeerStateValue.Disconnected || PeerState == PeerStateValue.Disconnecting)
                return;
            PeerState = PeerStateValue.Disconnecting;
            Enqueue(() =>
            {
                PhotonServer.Disconnected(this);
                PeerState = PeerStateValue.Disconnected;
                _listener.OnStatusChanged(StatusCode.Disconnect);
            });
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            return OpCustom(customOpCode, customOpParameters, sendReliable, 0, false);
        }

        /// <summary>
        /// sendReliable, channelId and encrypt are ignored, so every request is answered in order
        /// through the queue. Photon's peer uses them to choose delivery, channel and encryption.
        /// </summary>
        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId, bool encrypt)
        {
            if (PeerState != PeerStateValue.Connected)
            {
                _listener.DebugReturn(DebugLevel.ERROR, "Cannot send op: " + customOpCode + " Not connected. PeerState: " + PeerState);
                return false;
            }
            var request = new OperationRequest
            {
                OperationCode = customOpCode,
                Parameters = customOpParameters ?? new Dictionary<byte, object>()
            };
            Enqueue(() =>
            {
                OperationResponse response = PhotonServer.Answer(request);
                if (response != null && PeerState == PeerStateValue.Connected)
                    _listener.OnOperationResponse(response);
            });
            return true;
        }

        /// <summary>
        /// This sends nothing and only reports whether the peer is connected, while Photon's peer
        /// sends its pending acknowledgements here.
        /// </summary>
        public bool SendAcksOnly()
        {
            return PeerState == PeerStateValue.Connected;
        }

        /// <summary>
        /// Dispatches what arrived before this call; what that causes arrives for the next call.
        /// </summary>
        public void Service()
        {
            int count;
            lock (_incoming)
                count = _incoming.Count;
            for (int i = 0; i < count; i++)
            {
                Action next;
                lock (_incoming)
                    next = _incoming.Dequeue();
                next();
            }
        }

        internal void Receive(EventData eventData)
        {
            Enqueue(() =>
            {
                if (PeerState == PeerStateValue.Connected)
                    _listener.OnEvent(eventData);
            });
        }

        void Enqueue(Action action)
        {
            lock (_incoming)
                _incoming.Enqueue(action);
        }
    }
}
