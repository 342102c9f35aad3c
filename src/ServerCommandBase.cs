using System;
using System.Collections;
using PlayerIOClient;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;

/// <summary>
/// Base of the commands that call a server method. SendRequest sends the method and its parameters
/// as a PlayerIO message on the connection given, or else on the open one (NetworkRequest.connection),
/// and hands on the reply of the same type; no reply within the timeout is a failure.
/// </summary>
internal abstract class ServerCommandBase
{
    protected void SendRequest(string service, string method, Connection connection, object[] parameters,
        Action<Message> onSuccess, Action<Exception> onFailure, float timeout)
    {
        Connection server = connection ?? NetworkRequest.connection;
        if (server == null || server.Connected == false)
        {
            onFailure(new Exception("Not connected to the server: " + service));
            return;
        }

        bool answered = false;
        MessageReceivedEventHandler onMessage = null;
        onMessage = (sender, message) =>
        {
            if (message.Type != method)
                return;
            answered = true;
            server.OnMessage -= onMessage;
            onSuccess(message);
        };
        server.OnMessage += onMessage;
        server.Send(Message.Create(method, parameters));
        TaskRunner.Instance.Run(FailOnTimeout(timeout, () =>
        {
            if (answered)
                return;
            server.OnMessage -= onMessage;
            onFailure(new TimeoutException(service + "." + method + " had no reply in " + timeout + " s"));
        }), false);
    }

    static IEnumerator FailOnTimeout(float timeout, Action onTimeout)
    {
        yield return new WaitForSecondsEnumerator(timeout);
        onTimeout();
    }
}
