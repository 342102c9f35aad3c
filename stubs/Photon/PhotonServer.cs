// Stand-in for the Photon game servers: an in-process server with no answers of its own. The host
// or a test registers a handler per operation code that computes the response from the request,
// and pushes events to the connected clients.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public static class PhotonServer
    {
        /// <summary>
        /// The code a request gets back when no handler is registered for its operation.
        /// </summary>
        public const short InvalidOperationCode = -2;
        public const short InternalServerError = -1;

        static readonly Dictionary<byte, Func<OperationRequest, OperationResponse>> _handlers = new Dictionary<byte, Func<OperationRequest, OperationResponse>>();
        static readonly List<PhotonPeer> _peers = new List<PhotonPeer>();

        /// <summary>
        /// The handler's response goes back to the sender (its OperationCode is set from the
        /// request); a null response sends nothing back. A handler that throws is answered with
        /// InternalServerError and the request's parameter 0, the call's id.
        /// </summary>
        public static void Handle(byte operationCode, Func<OperationRequest, OperationResponse> handler)
        {
            lock (_handlers)
                _handlers[operationCode] = handler;
        }

        /// <summary>
        /// Sends the event to every connected client; each receives it at its next Service call.
        /// </summary>
        public static void PushEvent(EventData eventData)
        {
            lock (_peers)
                foreach (PhotonPeer peer in _peers)
                    peer.Receive(eventData);
        }

        public static void Reset()
        {
            lock (_handlers)
                _handlers.Clear();
            lock (_peers)
                _peers.Clear();
        }

        internal static void Connected(PhotonPeer peer)
        {
            lock (_peers)
                _peers.Add(peer);
        }

        internal static void Disconnected(PhotonPeer peer)
        {
            lock (_peers)
                _peers.Remove(peer);
        }

        internal static OperationResponse Answer(OperationRequest request)
        {
            Func<OperationRequest, OperationResponse> handler;
            lock (_handlers)
                _handlers.TryGetValue(request.OperationCode, out handler);
            OperationResponse response;
            if (handler == null)
                response = new OperationResponse { ReturnCode = InvalidOperationCode, DebugMessage = "No handler for operation " + request.OperationCode };
            else
            {
                try
                {
                    response = handler(request);
                }
                catch (Exception e)
                {
                    response = new OperationResponse { ReturnCode = InternalServerError, DebugMessage = e.Message };
                    if (request.Parameters != null && request.Parameters.ContainsKey(0))
                        response.Parameters[0] = request.Parameters[0];
                }
            }
            if (response != null)
                response.OperationCode = request.OperationCode;
            return response;
        }
    }
}
