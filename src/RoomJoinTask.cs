/// <summary>
/// Task that joins a named room as a Mothership-mode service task. The constructor sets the
/// connection id and connection, creates a token, registers the task and starts joining, in that
/// order, so construction alone begins the join.
/// </summary>
internal sealed class RoomJoinTask : ServiceTask
{
    private string roomName;

    public RoomJoinTask(IRoomConnection roomConnection, IServiceContext context, string roomName) : base(context)
    {
        this.roomName = roomName;
        connectionId = StringLookup.Get(1840050938);
        connection = roomConnection;
        token = CreateToken();
        RegisterTask();
        ConnectToRoom();
    }

    public override ServiceTaskKind CurrentMode
    {
        get { return ServiceTaskKind.Mothership; }
    }

    protected override void ConnectToRoom()
    {
        Utility.Console.Log(StringLookup.Get(1840009037));
        connection.JoinRoom(roomName, OnConnected);
    }

    public override void Disconnect()
    {
        // Leaving is skipped when no connection is set, but the registry entry is removed either
        // way.
        if (connection != null)
        {
            connection.Leave(OnDisconnected);
        }
        ConnectionRegistry.Remove(connectionId);
    }
}
