/*
 * Sends a validate-game-GUID network event. The event carries the current game GUID from the
 * session and the user name from the app context, both read at execution time.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ValidateGameGuidCommand : ICommand
{
    private NetworkEventSender networkDispatcher;
    private IGameSession gameSession;

    [Inject]
    internal NetworkEventSender NetworkDispatcher
    {
        private get { return networkDispatcher; }
        set { networkDispatcher = value; }
    }

    [Inject]
    internal IGameSession GameSession
    {
        private get { return gameSession; }
        set { gameSession = value; }
    }

    public void Execute()
    {
        NetworkDispatcher.SendTypedCommand(NetworkEvents.NetworkEvent.ValidateGameGuid, new GameGuidData(GameSession.GetGameGuid(), AppContext.GetInstance().GetUserName()));
    }
}
