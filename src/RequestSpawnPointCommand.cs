using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends a spawn point request for the current user name. CommandBuilder is injected but Execute
/// does not use it.
/// </summary>
internal sealed class RequestSpawnPointCommand : ICommand
{
    private NetworkEventSender networkDispatcher;
    private CommandBuilder commandBuilder;

    [Inject]
    public NetworkEventSender NetworkDispatcher
    {
        private get { return networkDispatcher; }
        set { networkDispatcher = value; }
    }

    [Inject]
    public CommandBuilder CommandBuilder
    {
        private get { return commandBuilder; }
        set { commandBuilder = value; }
    }

    public void Execute()
    {
        string userName = AppContext.GetInstance().GetUserName();
        SpawnRequestData data = new SpawnRequestData(userName);
        NetworkDispatcher.SendTypedCommand(NetworkEvents.NetworkEvent.RequestSpawnPoint, data);
    }
}
