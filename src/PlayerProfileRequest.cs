/*
 * Network request that sends a single string parameter, set by Inject, in a message whose type
 * comes from a string lookup. The response is not answered directly: HandleResponse stores a
 * success callback that builds a LoginResult from the response, and the answer is set through
 * SetAnswer.
 */
using PlayerIOClient;
using Svelto.ServiceLayer;

internal sealed class PlayerProfileRequest : NetworkRequest, IServiceRequest<string>, IAnswerOnComplete<LoginResult>, IPlayerProfileRequest, IServiceRequest
{
    private string parameter;

    public PlayerProfileRequest() : base(StringLookup.Get(1840040879), StringLookup.Get(1839999747), 0)
    {
    }

    protected override Message CreateMessage()
    {
        Message message = Message.Create(StringLookup.Get(1839993810), new object[0]);
        message.Add(parameter);
        return message;
    }

    protected override void HandleResponse(Message response)
    {
        succeedCallback = () =>
        {
            // Nothing is answered if the stored answer is not an IServiceAnswer<LoginResult> or
            // has no succeed callback.
            IServiceAnswer<LoginResult> serviceAnswer = answer as IServiceAnswer<LoginResult>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                // The response must carry a boolean at index 0 and a string at index 1; these
                // become the result's success flag and message.
                bool success = response.GetBoolean(0u);
                string text = response.GetString(1u);
                LoginResult result = new LoginResult();
                result.SetSuccess(success);
                result.SetMessage(text);
                serviceAnswer.succeed(result);
            }
        };
    }

    public void Inject(string value)
    {
        parameter = value;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<LoginResult> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }
}
