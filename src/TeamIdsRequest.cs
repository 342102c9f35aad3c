using PlayerIOClient;
using Svelto.ServiceLayer;

/// <summary>
/// Asks the game server for the battle's team ids: the local player's team first, then the enemy team.
/// </summary>
sealed class TeamIdsRequest : NetworkRequest, IAnswerOnComplete<int[]>
{
    const string MessageType = "GetTeamIds";

    public TeamIdsRequest() : base("Team Ids", MessageType)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<int[]> answer)
    {
        this.answer = answer;
        return this;
    }

    protected override Message CreateMessage()
    {
        return Message.Create(MessageType);
    }

    protected override void HandleResponse(Message response)
    {
        int[] teamIds = new int[response.Count];
        for (int i = 0; i < teamIds.Length; i++)
        {
            teamIds[i] = response.GetInt((uint)i);
        }
        succeedCallback = () => ((IServiceAnswer<int[]>)answer).succeed(teamIds);
    }
}
