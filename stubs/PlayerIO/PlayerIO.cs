// Stand-in for the PlayerIO client library (PlayerIOClient): authentication, rooms, connections and
// messages. Nothing leaves the process: PlayerIOServer answers, and callbacks and messages arrive
// on the player loop's next frame, as they would from the network.
using System;
using System.Collections.Generic;

namespace PlayerIOClient
{
    public delegate void Callback<T>(T value);
    public delegate void MessageReceivedEventHandler(object sender, Message e);
    public delegate void DisconnectEventHandler(object sender, string reason);

    public enum ErrorCode
    {
        GeneralError,
        InvalidAuth
    }

    public class PlayerIOError : Exception
    {
        public PlayerIOError(ErrorCode errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public ErrorCode ErrorCode { get; private set; }
    }

    public static class PlayerIO
    {
        /// <summary>
        /// Asks PlayerIOServer.Authenticator for the user id; with none registered, or a null
        /// answer, the error callback runs.
        /// </summary>
        public static void Authenticate(string gameId, string connectionId, Dictionary<string, string> authenticationArguments,
            string[] playerInsightSegments, Callback<Client> successCallback, Callback<PlayerIOError> errorCallback)
        {
            // playerInsightSegments is ignored here.
            Func<string, Dictionary<string, string>, string> authenticator = PlayerIOServer.Authenticator;
            string userId = authenticator != null ? authenticator(connectionId, authenticationArguments) : null;
            if (userId != null)
                PlayerIOServer.Dispatch(() => successCallback(new Client(gameId, userId)));
            else if (errorCallback != null)
                PlayerIOServer.Dispatch(() => errorCallback(authenticator == null
                    ? new PlayerIOError(ErrorCode.GeneralError, "No PlayerIO server for game " + gameId)
                    : new PlayerIOError(ErrorCode.InvalidAuth, "Authentication refused for connection " + connectionId)));
        }
    }

    public sealed class Client
    {
        internal Client(string gameId, string connectUserId)
        {
            GameId = gameId;
            ConnectUserId = connectUserId;
            Multiplayer = new Multiplayer(connectUserId);
        }

        public string GameId { get; private set; }
        public string ConnectUserId { get; private set; }
        public Multiplayer Multiplayer { get; private set; }
    }

    public sealed class Multiplayer
    {
        readonly string _userId;

        internal Multiplayer(string userId)
        {
            _userId = userId;
        }

        public void CreateJoinRoom(string roomId, string roomType, bool visible, Dictionary<string, string> roomData,
            Dictionary<string, string> joinData, Callback<Connection> successCallback, Callback<PlayerIOError> errorCallback)
        {
            // This always succeeds: visible, roomData and joinData are ignored and errorCallback
            // is never called, whereas the PlayerIO service can refuse the request and report it
            // through that callback.
            var connection = new Connection(roomId, roomType, _userId);
            PlayerIOServer.Connected(connection);
            PlayerIOServer.Dispatch(() => successCallback(connection));
        }
    }

    public sealed class Connection
    {
        readonly string _userId;

        internal Connection(string roomId, string roomType, string userId)
        {
            _userId = userId;
            RoomId = roomId;
            RoomType = roomType;
            Connected = true;
        }

        public string RoomId { get; private set; }
        public string RoomType { get; private set; }
        public bool Connected { get; private set; }

        public event MessageReceivedEventHandler OnMessage;
        public event DisconnectEventHandler OnDisconnect;

        /// <summary>
        /// The handler registered for the message type answers, with PlayerIOServer.SenderUserId
        /// set to the user this connection signed in as; a message with no handler makes the
        /// server drop the connection.
        /// </summary>
        public void Send(Message message)
        {
            if (!Connected)
                return;
            Func<Message, Message> handler = PlayerIOServer.HandlerFor(message.Type);
            if (handler == null)
            {
                Drop("No handler for message type " + message.Type);
                return;
            }
            PlayerIOServer.SenderUserId = _userId;
            Message reply = handler(message);
            if (reply != null)
                Receive(reply);
        }

        public void Disconnect()
        {
            Drop("Disconnected by the client");
        }

        internal void Receive(Message message)
        {
            PlayerIOServer.Dispatch(() =>
            {
                if (Connected && OnMessage != null)
                    OnMessage(this, message);
            });
        }

        void Drop(string reason)
        {
            if (!Connected)
                return;
            Connected = false;
            PlayerIOServer.Disconnected(this);
            PlayerIOServer.Dispatch(() =>
            {
                if (OnDisconnect != null)
                    OnDisconnect(this, reason);
            });
        }
    }

    /// <summary>
    /// A typed list of values, read back by index with the getter of the type that was added; a
    /// getter of another type throws.
    /// </summary>
    public sealed class Message
    {
        readonly List<object> _values = new List<object>();

        Message(string type)
        {
            Type = type;
        }

        public string Type { get; private set; }

        public int Count
        {
            get { return _values.Count; }
        }

        public object this[uint index]
        {
            get { return _values[(int)index]; }
        }

        public static Message Create(string type, params object[] parameters)
        {
            var message = new Message(type);
            message.Add(parameters);
            return message;
        }

        public void Add(params object[] parameters)
        {
            _values.AddRange(parameters);
        }

        public int GetInt(uint index) { return (int)_values[(int)index]; }
        public uint GetUInt(uint index) { return (uint)_values[(int)index]; }
        public float GetFloat(uint index) { return (float)_values[(int)index]; }
        public string GetString(uint index) { return (string)_values[(int)index]; }
        public bool GetBoolean(uint index) { return (bool)_values[(int)index]; }
    }
}
