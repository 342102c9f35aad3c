using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Asks for the state of the player's league badge slot: whether it is enabled, which slot it is
/// and whether it is still locked.
/// </summary>
internal sealed class BadgeUnlockRequest : PhotonRequestBase<ItemSlotState>, IAnswerOnComplete<ItemSlotState>
{
    public BadgeUnlockRequest() : base("BadgeUnlock", "GetBadgeSlotState", 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 90;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ItemSlotState> answer)
    {
        this.answer = answer;
        return this;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        var request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        request.OperationCode = GetOperationCode();
        return request;
    }

    protected override ItemSlotState ParseResponse(OperationResponse response)
    {
        return new ItemSlotState((bool)response.Parameters[1], (int)response.Parameters[2], (bool)response.Parameters[3]);
    }
}
