using System;
using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Base of the requests sent as PlayerIO messages. Execute sends CreateMessage on the open
/// connection; the server's reply of the same message type goes to HandleResponse, then
/// succeedCallback (when the subclass set one) answers. With no connection, or when it drops
/// before the reply, the answer's failed callback gets this request with the exception.
/// </summary>
internal abstract class NetworkRequest : ServiceBehaviour, IServiceRequest
{
    /// <summary>
    /// The open connection to the game server, set by whoever joins it.
    /// </summary>
    internal static Connection connection;

    protected object answer;
    protected Action succeedCallback;

    protected NetworkRequest(string errorHeader, string errorBody) : base(errorHeader, errorBody)
    {
    }

    protected NetworkRequest(string errorHeader, string errorBody, int errorCode) : base(errorHeader, errorBody, errorCode)
    {
    }

    protected abstract Message CreateMessage();

    protected abstract void HandleResponse(Message response);

    public virtual void Execute()
    {
        Connection server = connection;
        if (server == null || server.Connected == false)
        {
            Fail(new Exception("Not connected to the server: " + errorBody));
            return;
        }

        Message request = CreateMessage();
        MessageReceivedEventHandler onMessage = null;
        DisconnectEventHandler onDisconnect = null;
        onMessage = (sender, message) =>
        {
            if (message.Type != request.Type)
                return;
            server.OnMessage -= onMessage;
            server.OnDisconnect -= onDisconnect;
            HandleResponse(message);
            if (succeedCallback != null)
                succeedCallback();
        };
        onDisconnect = (sender, reason) =>
        {
            server.OnMessage -= onMessage;
            server.OnDisconnect -= onDisconnect;
            Fail(new Exception(reason));
        };
        server.OnMessage += onMessage;
        server.OnDisconnect += onDisconnect;
        server.Send(request);
    }

    protected virtual void Fail(Exception exception)
    {
        exceptionThrown = exception;
        ServiceAnswer serviceAnswer = answer as ServiceAnswer;
        if (serviceAnswer != null && serviceAnswer.failed != null)
            serviceAnswer.failed(this);
    }

    /// <summary>
    /// A request with no error text of its own.
    /// </summary>
    protected NetworkRequest() : this(null, null)
    {
    }
}
