using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends a spawn point request for the current user name. ObjectFactory is injected but Execute
/// does not use it.
/// </summary>
internal sealed class RequestSpawnPointCommand : ICommand
{
    private NetworkEventSender networkDispatcher;
    private CommandBuilder objectFactory;

    [Inject]
    public NetworkEventSender NetworkDispatcher
    {
        private get { return networkDispatcher; }
        set { networkDispatcher = value; }
    }

    [Inject]
    public CommandBuilder ObjectFactory
    {
        private get { return objectFactory; }
        set { objectFactory = value; }
    }

    public void Execute()
    {
        string userName = AppContext.GetInstance().GetUserName();
        SpawnRequestData data = new SpawnRequestData(userName);
        NetworkDispatcher.SendTypedCommand(NetworkEvents.NetworkEvent.RequestSpawnPoint, data);
    }
}
