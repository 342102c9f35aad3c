using NetworkEvents;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends a lock-on packet to the game server.
/// </summary>
sealed class dm : IInjectableCommand<bok>
{
    bok _lockOn;

    [Inject] internal NetworkEventSender NetworkSender { private get; set; }

    public ICommand Inject(bok lockOn)
    {
        _lockOn = lockOn;
        return this;
    }

    public void Execute()
    {
        NetworkSender.SendTypedCommand(NetworkEvent.LockOn, _lockOn);
    }
}
