using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server for the least memory of each quality level and the texture quality of each.
/// </summary>
internal sealed class LoadQualityLevelRequest : NetworkRequest, IAnswerOnComplete<LoadQualityLevelResponse>
{
    public LoadQualityLevelRequest() : base("Quality", "Loading the quality levels failed")
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<LoadQualityLevelResponse> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return Message.Create("LoadQualityLevel");
    }

    protected override void HandleResponse(Message response)
    {
        var result = new LoadQualityLevelResponse((int[])response[0], (int[])response[1]);
        succeedCallback = () => ((IServiceAnswer<LoadQualityLevelResponse>)answer).succeed(result);
    }
}
