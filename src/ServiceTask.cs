using System;

/// <summary>
/// A task on a room connection (a room joined, a game session), registered under its connection id
/// while it runs.
/// </summary>
internal abstract class ServiceTask
{
    public enum ServiceTaskKind
    {
        SinglePlayer,
        Mothership
    }

    protected readonly IServiceContext context;
    protected IRoomConnection connection;
    protected string connectionId;
    protected string token;
    protected string title;
    protected string sessionId;

    /// <summary>
    /// The connection the session's rooms are joined on.
    /// </summary>
    protected IRoomConnection roomConnection
    {
        get { return connection; }
        set { connection = value; }
    }

    protected ServiceTask(IServiceContext context)
    {
        this.context = context;
    }

    public abstract ServiceTaskKind CurrentMode { get; }

    protected virtual void ConnectToRoom()
    {
        connection.Connect(OnConnected);
    }

    public virtual void Disconnect()
    {
        ConnectionRegistry.Remove(connectionId);
    }

    protected string CreateToken()
    {
        return Guid.NewGuid().ToString();
    }

    protected void RegisterTask()
    {
        ConnectionRegistry.Add(connectionId, this);
    }

    protected string CreateSessionId()
    {
        return Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Registers a session under its session id.
    /// </summary>
    protected void Initialize()
    {
        connectionId = sessionId;
        RegisterTask();
    }

    /// <summary>
    /// Joins the event's room, named by its id.
    /// </summary>
    protected void JoinEvent(int eventId)
    {
        connection.JoinRoom(eventId.ToString(), OnConnected);
    }

    /// <summary>
    /// Takes the error of a connection or join that failed.
    /// </summary>
    protected void OnConnected(Exception error)
    {
        Utility.Console.LogException(error);
    }

    /// <summary>
    /// Takes the error of a leave that failed.
    /// </summary>
    protected void OnDisconnected(Exception error)
    {
        Utility.Console.LogException(error);
    }
}
