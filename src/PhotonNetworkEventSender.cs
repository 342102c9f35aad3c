using System.Collections.Generic;
using ExitGames.Client.Photon.LoadBalancing;
using NetworkEvents;
using Svelto.Command;

/// <summary>
/// Sends the network events to the game server as Photon raised events, through the open server
/// session (ServiceRequestBase.sendOperation): the event is the event code and the serialized data
/// the event data. A command given with an event runs once the server has taken the event. An event
/// that cannot be sent, or that the server refuses, is logged.
/// </summary>
internal sealed class PhotonNetworkEventSender : NetworkEventSender
{
    public void SendCommand(NetworkEvent networkEvent, ICommand command)
    {
        Send(networkEvent, null, command);
    }

    public void SendCommand<T>(NetworkEvent networkEvent, ICommand command) where T : SerializableData
    {
        Send(networkEvent, null, command);
    }

    public void SendTypedCommand(NetworkEvent networkEvent, SerializableData data)
    {
        Send(networkEvent, data.Serialize(), null);
    }

    /// <summary>
    /// The event data holds the typed data (serialized when it is SerializableData) and the payload.
    /// </summary>
    public void SendRawCommand<T>(NetworkEvent networkEvent, T data, byte[] payload)
    {
        SerializableData typed = data as SerializableData;
        Send(networkEvent, new object[] { typed != null ? typed.Serialize() : (object)data, payload }, null);
    }

    static void Send(NetworkEvent networkEvent, object data, ICommand onTaken)
    {
        if (ServiceRequestBase.sendOperation == null)
        {
            Utility.Console.LogWarning("Not connected to the server: " + networkEvent + " is not sent");
            return;
        }
        var request = new ExitGames.Client.Photon.OperationRequest
        {
            OperationCode = OperationCode.RaiseEvent,
            Parameters = new Dictionary<byte, object> { { ParameterCode.Code, (byte)networkEvent }, { ParameterCode.Data, data } }
        };
        ServiceRequestBase.sendOperation(request, response =>
        {
            if (response.ReturnCode != 0)
                Utility.Console.LogWarning(networkEvent + " refused by the server: " + response.DebugMessage);
            else if (onTaken != null)
                onTaken.Execute();
        }, error => Utility.Console.LogWarning(networkEvent + " is not sent: " + error.Message));
    }
}
