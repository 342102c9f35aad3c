// Stand-in for the PlayerIO game servers: an in-process server with no answers of its own. The
// host or a test registers the authenticator and a handler per message type, and may push
// messages to the open connections. Callbacks are delivered on the player loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PlayerIOClient
{
    public static class PlayerIOServer
    {
        static readonly Dictionary<string, Func<Message, Message>> _handlers = new Dictionary<string, Func<Message, Message>>();
        static readonly List<Connection> _connections = new List<Connection>();
        static Dispatcher _dispatcher;

        /// <summary>
        /// Takes the connection id and the authentication arguments and answers the user id, or
        /// null to refuse.
        /// </summary>
        public static Func<string, Dictionary<string, string>, string> Authenticator;

        /// <summary>
        /// The user id of the connection whose message the handler is answering.
        /// </summary>
        public static string SenderUserId { get; internal set; }

        /// <summary>
        /// The handler's reply (null for none) goes back to the sending connection.
        /// </summary>
        public static void Handle(string messageType, Func<Message, Message> handler)
        {
            lock (_handlers)
                _handlers[messageType] = handler;
        }

        public static void Send(Message message)
        {
            lock (_connections)
                foreach (Connection connection in _connections)
                    connection.Receive(message);
        }

        public static void Reset()
        {
            Authenticator = null;
            lock (_handlers)
                _handlers.Clear();
            lock (_connections)
                _connections.Clear();
        }

        internal static Func<Message, Message> HandlerFor(string messageType)
        {
            Func<Message, Message> handler;
            lock (_handlers)
                _handlers.TryGetValue(messageType, out handler);
            return handler;
        }

        internal static void Connected(Connection connection)
        {
            lock (_connections)
                _connections.Add(connection);
        }

        internal static void Disconnected(Connection connection)
        {
            lock (_connections)
                _connections.Remove(connection);
        }

        internal static void Dispatch(Action callback)
        {
            lock (_handlers)
            {
                if (_dispatcher == null)
                    _dispatcher = new GameObject("PlayerIO").AddComponent<Dispatcher>();
                _dispatcher.queue.Enqueue(callback);
            }
        }

        sealed class Dispatcher : MonoBehaviour
        {
            internal readonly Queue<Action> queue = new Queue<Action>();

            void Update()
            {
                int count;
                lock (_handlers)
                    count = queue.Count;
                for (int i = 0; i < count; i++)
                {
                    Action callback;
                    lock (_handlers)
                        callback = queue.Dequeue();
                    callback();
                }
            }
        }
    }
}
