/// <summary>
/// A session task whose mode is fixed when it is constructed.
/// </summary>
sealed class LocalGameSession : ServiceTask
{
    private ServiceTask.ServiceTaskKind _kind;

    public override ServiceTask.ServiceTaskKind CurrentMode
    {
        get
        {
            return _kind;
        }
    }

    public LocalGameSession(IRoomConnection roomConnection, IServiceContext context, ServiceTask.ServiceTaskKind kind, string title, int eventId, bool isBotMatch) : base(context)
    {
        _kind = kind;
        this.title = title;
        this.roomConnection = roomConnection;
        sessionId = CreateSessionId();
        // The session id must be set before Initialize runs.
        Initialize();
        // Bot matches and single-player sessions never join an event.
        if (!isBotMatch && kind != ServiceTask.ServiceTaskKind.SinglePlayer)
        {
            JoinEvent(eventId);
        }
    }
}
