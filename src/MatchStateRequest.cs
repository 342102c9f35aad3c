/*
 * Requests the match state from the world service. A state already cached in GameDataStore is
 * returned as a copy without a network call. Otherwise the reply is parsed into GameDataStore, and
 * the answer then gets a copy of it.
 */
using PlayerIOClient;
using Simulation;
using Svelto.ServiceLayer;
using UnityEngine;

sealed class MatchStateRequest : NetworkRequest, IAnswerOnComplete<MatchState>, IMessageRequest, IServiceRequest
{
    public MatchStateRequest() : base(
        "Player Killed",
        WorldServiceConstants.PLAYER_KILLED_METHOD)
    {
    }

    public IServiceRequest SetAnswer(IServiceAnswer<MatchState> answer)
    {
        this.answer = answer;

        return this;
    }

    /// <summary>
    /// A non-null GameDataStore.matchState makes later requests answer at once from the cache.
    /// </summary>
    public override void Execute()
    {
        if (GameDataStore.matchState == null)
        {
            base.Execute();
        }
        else
        {
            var answer = this.answer as IServiceAnswer<MatchState>;
            answer.succeed(new MatchState(GameDataStore.matchState));
        }
    }

    protected override Message CreateMessage()
    {
        return Message.Create(WorldServiceConstants.PLAYER_KILLED_METHOD);
    }

    /// <summary>
    /// The reply is read in order: an int count N, then for each piece an int length followed by
    /// that many uints, then a float server time. For example, 2, 1, 30, 2, 10, 20, 5.0 gives
    /// {1:[30], 2:[10,20]} and a server time of 5.
    /// </summary>
    protected override void HandleResponse(Message message)
    {
        GameDataStore.matchState = new MatchState();

        uint index = 0;

        int length = message.GetInt(index++);
        GameDataStore.matchState.pieceTimeMap = new System.Collections.Generic.Dictionary<uint, System.Collections.Generic.List<uint>>(length);
        for (int i = 0; i < length; i++)
        {
            int listLength = message.GetInt(index++);
            var list = new System.Collections.Generic.List<uint>(listLength);
            for (int j = 0; j < listLength; j++)
            {
                uint time = message.GetUInt(index++);
                list.Add(time);
            }

            // Keys are 1-based: the i-th list read is stored under i + 1.
            GameDataStore.matchState.pieceTimeMap.Add((uint)i + 1, list);
        }

        GameDataStore.matchState.serverTime = message.GetFloat(index++);

        // Parsing replaces the cached state before this callback is set.
        succeedCallback = DispatchSucceedServerAnswer;
    }

    /// <summary>
    /// Skips quietly when there is no typed answer or no succeed handler.
    /// </summary>
    void DispatchSucceedServerAnswer()
    {
        var answer = this.answer as IServiceAnswer<MatchState>;
        if (answer != null && answer.succeed != null)
            answer.succeed(new MatchState(GameDataStore.matchState));
    }
}
