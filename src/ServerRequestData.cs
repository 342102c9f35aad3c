using System;
using PlayerIOClient;

/// <summary>
/// A call of a server method: the service and method, the parameters sent with it, what to call
/// with the reply or on failure, and how many seconds to wait for the reply.
/// </summary>
internal sealed class ServerRequestData
{
    public string Service;
    public string Method;
    public object[] Parameters;
    public Action<Message> OnSuccess;
    public Action<Exception> OnFailure;
    public float Timeout;
}
