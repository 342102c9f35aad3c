using System.Collections.Generic;
using Svelto.ServiceLayer;

/// <summary>
/// Tells the server that the named player's slot is free (operation 21): parameter 42 is the name,
/// 43 whether the player disconnected rather than being released.
/// </summary>
internal sealed class ServiceRequest : ServiceRequestBase, IServiceRequest<NamedFlag>
{
    NamedFlag _player;

    public ServiceRequest() : base("Slots", "FreeSlot", 0)
    {
    }

    public void Inject(NamedFlag player)
    {
        _player = player;
    }

    public IServiceRequest SetAnswer(ServiceAnswer serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 21;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        request.Parameters[42] = _player.Name;
        request.Parameters[43] = _player.IsEnabled;
        return request;
    }
}
