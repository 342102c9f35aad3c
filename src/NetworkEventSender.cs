/*
 * Repeats four of INetworkCommandBus's send signatures exactly and leaves out all of its
 * index-taking variants.
 */
using NetworkEvents;
using Svelto.Command;

internal interface NetworkEventSender
{
    void SendCommand(NetworkEvent networkEvent, ICommand command);
    void SendCommand<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableData;
    void SendTypedCommand(NetworkEvent networkEvent, SerializableData data);
    void SendRawCommand<T>(NetworkEvent networkEvent, T data, byte[] payload);
}
