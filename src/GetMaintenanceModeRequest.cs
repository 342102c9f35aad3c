using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the server for its system mode and the message it shows while in maintenance.
/// </summary>
internal sealed class GetMaintenanceModeRequest : NetworkRequest, IAnswerOnComplete<GetMaintenanceModeResponse>
{
    public GetMaintenanceModeRequest() : base("Maintenance", "Getting the maintenance mode failed")
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<GetMaintenanceModeResponse> serviceAnswer)
    {
        answer = serviceAnswer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return Message.Create("GetMaintenanceMode");
    }

    protected override void HandleResponse(Message response)
    {
        var result = new GetMaintenanceModeResponse(response.GetString(0), response.GetString(1));
        succeedCallback = () => ((IServiceAnswer<GetMaintenanceModeResponse>)answer).succeed(result);
    }
}
