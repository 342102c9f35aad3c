/*
 * Photon request that sets a player's name. Inject supplies the player id and name,
 * CreateOperationRequest puts them under two fixed parameter keys with operation code 46, and
 * ParseResponse writes the name into the local player store and returns it. The answer is set
 * through SetAnswer.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SetPlayerNameRequest : PhotonRequestBase<string>, IAnswerOnComplete<string>, IServiceRequest<PlayerNameData>, ISetPlayerNameRequest, IServiceRequest
{
    private PlayerNameData nameData;

    public SetPlayerNameRequest() : base(StringLookup.Get(1840040879), StringLookup.Get(1839994321), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 46;
    }

    public void Inject(PlayerNameData data)
    {
        nameData = data;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<string> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        // The player id is converted to Int32 before being sent.
        request.Parameters[45] = Convert.ToInt32(nameData.PlayerId);
        request.Parameters[42] = nameData.Name;
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected override string ParseResponse(OperationResponse response)
    {
        // The local name is updated only when a response is parsed; the player id must already
        // have an entry in GameDataStore.Players.
        GameDataStore.Players[nameData.PlayerId].name = nameData.Name;
        return nameData.Name;
    }
}
