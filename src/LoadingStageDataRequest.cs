using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the game server for the loading-stage info. Initialize builds the message that Execute sends.
/// </summary>
sealed class LoadingStageDataRequest : NetworkRequest, IAnswerOnComplete<LoadingStageDataAnswer>
{
    const string MessageType = "GetLoadingStageData";

    Message _message;

    public LoadingStageDataRequest() : base("Loading Stage Data", MessageType)
    {
    }

    public void Initialize()
    {
        _message = Message.Create(MessageType);
    }

    public IServiceRequest SetAnswer(IServiceAnswer<LoadingStageDataAnswer> answer)
    {
        this.answer = answer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return _message;
    }

    /// <summary>
    /// The reply holds the current sequence id, then the sequence count.
    /// </summary>
    protected override void HandleResponse(Message response)
    {
        var data = new LoadingStageDataAnswer();
        data.currSeqId = response.GetInt(0);
        data.totalSeqCount = response.GetInt(1);
        succeedCallback = () => ((IServiceAnswer<LoadingStageDataAnswer>)answer).succeed(data);
    }
}
