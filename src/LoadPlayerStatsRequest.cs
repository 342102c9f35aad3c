using Svelto.ServiceLayer;
using Svelto.Tasks;

using System;

/// <summary>
/// Returns the cached answer when one exists, and otherwise sends a Photon request and caches the
/// parsed response for later calls.
/// </summary>
sealed class LoadPlayerStatsRequest : ServiceRequestBase, IAnswerOnComplete<CheatReportAnswer>, IProgressReportingTask
{
    public LoadPlayerStatsRequest() : base("ReportCheat", "CheatReportResponse", NetworkHost.COMMON)
    {
    }

    bool _isDone;
    Action<bool> _onComplete;

    public bool isDone
    {
        get { return _isDone; }
        private set { _isDone = value; }
    }

    float _progress;
    public float progress
    {
        get { return _progress; }
        private set { _progress = value; }
    }

    public IAbstractTask OnComplete(Action<bool> onComplete)
    {
        // Handlers accumulate; each completion invokes all of them.
        _onComplete += onComplete;

        return this;
    }

    protected override byte GetOperationCode()
    {
        return 56;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<CheatReportAnswer> answer)
    {
        this.answer = answer;
        return this;
    }

    public override void Execute()
    {
        // When a cached answer exists, no network request is sent; the callback gets a fresh copy
        // built from the cached fields.
        if (GameDataStore.TEMP_CACHED_RESPONSE_ANSWER != null)
        {
            var answer = this.answer as IServiceAnswer<CheatReportAnswer>;

            if (answer != null && answer.succeed != null)
                answer.succeed(CloneCachedAnswer());
            // Completion is signalled even when no answer handler is set.
            __OnDone();
        }
        else
        {
            base.Execute();
        }
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest
        {
            Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
            OperationCode = GetOperationCode()

        };
    }

    protected override void HandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // Throws if parameter 65 is missing or is not a Hashtable.
        var parameters = (ExitGames.Client.Photon.Hashtable)response.Parameters[65];

        int populationSize = System.Convert.ToInt32(parameters["PopulationSize"]);
        int matchType = System.Convert.ToInt32(parameters["MatchType"]);
        float relativeElo = System.Convert.ToSingle(parameters["RelativeElo"]);

        // These arrive as object arrays and are converted element by element to float.
        object[] rawSubscoreRank = (object[])parameters["SubscoreRank"];
        object[] rawSubscoreRatio = (object[])parameters["SubscoreRatio"];

        float[] subscoreRank = new float[rawSubscoreRank.Length];
        for (int i = 0; i < rawSubscoreRank.Length; i++)
        {
            subscoreRank[i] = System.Convert.ToSingle(rawSubscoreRank[i]);
        }

        float[] subscoreRatio = new float[rawSubscoreRatio.Length];
        for (int i = 0; i < rawSubscoreRatio.Length; i++)
        {
            subscoreRatio[i] = System.Convert.ToSingle(rawSubscoreRatio[i]);
        }

        CheatReportAnswer answer = new CheatReportAnswer(subscoreRank, subscoreRatio, populationSize, matchType, relativeElo);
        // Caching this makes every later Execute skip the network.
        GameDataStore.TEMP_CACHED_RESPONSE_ANSWER = answer;

        // The success handler runs later from the deserialized callback, while completion is
        // signalled right away below.
        onDeserializedCallback = HandleCallback;

        __OnDone();
    }

    private CheatReportAnswer CloneCachedAnswer()
    {
        return new CheatReportAnswer(
            GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.SubscoreRank,
            GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.SubscoreRatio,
            GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.PopulationSize,
            GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.MatchType,
            GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.RelativeElo);
    }

    private void __OnDone()
    {
        isDone = true;
        progress = 1;

        if (_onComplete != null)
            _onComplete(true);
    }

    void HandleCallback()
    {
        var answer = this.answer as IServiceAnswer<CheatReportAnswer>;
        if (answer != null && answer.succeed != null)
            answer.succeed(
                new CheatReportAnswer(
                                GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.SubscoreRank,
                                GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.SubscoreRatio,
                                GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.PopulationSize,
                                GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.MatchType,
                                GameDataStore.TEMP_CACHED_RESPONSE_ANSWER.RelativeElo));
    }
}
