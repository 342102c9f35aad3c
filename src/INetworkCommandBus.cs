/*
 * Sends data tagged with a NetworkEvent in several forms. The data can be an ICommand, optionally
 * typed by a SerializableData subclass, or SerializableData addressed by one index, by an index
 * array or by type. It can also be typed data with a raw byte payload.
 */
using NetworkEvents;
using Svelto.Command;

internal interface INetworkCommandBus
{
    void SendCommand(NetworkEvent networkEvent, ICommand command);
    void SendCommand<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableData;
    void SendIndexedCommand(NetworkEvent networkEvent, int index, SerializableData data);
    void SendMultiIndexedCommand(NetworkEvent networkEvent, int[] indices, SerializableData data);
    void SendTypedCommand(NetworkEvent networkEvent, SerializableData data);
    void SendEventCommand(NetworkEvent networkEvent, int index, SerializableData data);
    void SendRawCommand<T>(NetworkEvent networkEvent, T data, byte[] payload);
}
