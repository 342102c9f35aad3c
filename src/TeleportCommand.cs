using NetworkEvents;
using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Asks the game server to teleport the local player's machine; the request carries no data.
/// </summary>
internal sealed class TeleportCommand : ICommand
{
    [Inject]
    public NetworkEventSender NetworkEventSender { private get; set; }

    public void Execute()
    {
        NetworkEventSender.SendTypedCommand(NetworkEvent.RequestTeleport, new SerializableData());
    }
}
