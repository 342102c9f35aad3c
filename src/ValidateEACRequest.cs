using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Sends the anti-cheat session's user token for the server to validate; a token it refuses fails
/// the request with a ValidateEACException.
/// </summary>
internal sealed class ValidateEACRequest : NetworkRequest, IServiceRequest<byte[]>
{
    byte[] _userToken;

    public ValidateEACRequest() : base("EAC", "Validating the anti-cheat session failed")
    {
    }

    public void Inject(byte[] userToken)
    {
        _userToken = userToken;
    }

    public IServiceRequest SetAnswer(ServiceAnswer serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return Message.Create("ValidateEAC", _userToken);
    }

    protected override void HandleResponse(Message response)
    {
        if (response.GetBoolean(0))
            succeedCallback = ((ServiceAnswer)answer).succeed;
        else
            Fail(new ValidateEACException());
    }
}
