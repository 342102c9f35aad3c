using NetworkEvents;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Sends a lock-on packet to the game server.
/// </summary>
sealed class SendLockOnCommand : IInjectableCommand<LockOnPacket>
{
    LockOnPacket _lockOn;

    [Inject] internal NetworkEventSender NetworkSender { private get; set; }

    public ICommand Inject(LockOnPacket lockOn)
    {
        _lockOn = lockOn;
        return this;
    }

    public void Execute()
    {
        NetworkSender.SendTypedCommand(NetworkEvent.LockOn, _lockOn);
    }
}
