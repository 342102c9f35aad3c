using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Downloads the fusion tower model from the game server; the answer gets its bytes.
/// </summary>
internal sealed class LoadTowerModelRequest : PhotonRequestBase<byte[]>, IAnswerOnComplete<byte[]>
{
    const byte OperationCode = 70;
    const byte ModelParameter = 1;

    public LoadTowerModelRequest() : base("FusionTower", "LoadTowerModel", 0)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<byte[]> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override byte GetOperationCode()
    {
        return OperationCode;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        return request;
    }

    protected override byte[] ParseResponse(OperationResponse response)
    {
        return (byte[])response.Parameters[ModelParameter];
    }
}
