using System;
using Authentication;
using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server to validate the signed-in player's garages; the player is known by the token
/// the sign-in service gave.
/// </summary>
internal sealed class ValidateGaragesRequest : NetworkRequest
{
    public ValidateGaragesRequest() : base("Garages", "the garages are not valid")
    {
    }

    public IServiceRequest SetAnswer(ServiceAnswer serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return Message.Create("ValidateGarages", AppContext.GetInstance().GetUserName(), User.Instance().AuthToken);
    }

    protected override void HandleResponse(Message response)
    {
        if (response.GetBoolean(0))
            succeedCallback = ((ServiceAnswer)answer).succeed;
        else
            Fail(new Exception(errorBody));
    }
}
