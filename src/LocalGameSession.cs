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
        connection = roomConnection;
        connectionId = CreateToken();
        // The connection id must be set before RegisterTask runs.
        RegisterTask();
        // Bot matches and single-player sessions never join an event.
        if (!isBotMatch && kind != ServiceTask.ServiceTaskKind.SinglePlayer)
        {
            JoinEvent(eventId);
        }
    }
}
