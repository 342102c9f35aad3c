using System;
using System.Collections.Generic;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches shield stats once and caches them, later requests answer from the cache without network
/// traffic.
/// </summary>
sealed class FetchShieldStatsRequest : NetworkRequest, IAnswerOnComplete<ShieldStatsAnswer>, IAbstractTask
{
    Action<bool> _onComplete;

    public FetchShieldStatsRequest() : base("Weapons", "GetStatDataForCategoryAsync")
    {

    }

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public IAbstractTask OnComplete(Action<bool> action)
    {
        _onComplete += action;
        return this;
    }

    public IServiceRequest SetAnswer(IServiceAnswer<ShieldStatsAnswer> answer)
    {
        this.answer = answer;
        return this;
    }

    public override void Execute()
    {
        // A null lifetime list means nothing has been cached yet.
        if (GameDataStore.shieldLifetime == null)
        {
            base.Execute();
        }
        else
        {
            var serviceAnswer = answer as IServiceAnswer<ShieldStatsAnswer>;
            // Cached answer runs synchronously on the calling thread.
            serviceAnswer.succeed.Invoke(new ShieldStatsAnswer(
                GameDataStore.shieldLifetime,
                GameDataStore.shieldCooldown,
                GameDataStore.shieldvfx,
                GameDataStore.ID));
            MarkCompleted();
        }
    }

    protected override PlayerIOClient.Message CreateMessage()
    {
        return PlayerIOClient.Message.Create("GetStatDataForCategoryAsync");
    }

    protected override void HandleResponse(PlayerIOClient.Message msg)
    {
        // Response layout is a count, then four fields per item: lifetime, cooldown, vfx name, ID.
        uint field = 0;
        int numItems = msg.GetInt(field++);
        List<float> shieldLifetime = new List<float>();
        List<uint> shieldCooldown = new List<uint>();
        List<string> shieldvfx = new List<string>();
        List<uint> ID = new List<uint>();

        for (int i = 0; i < numItems; i++)
        {
            shieldLifetime.Add(msg.GetFloat(field++));
            shieldCooldown.Add(msg.GetUInt(field++));
            shieldvfx.Add(msg.GetString(field++));
            ID.Add(msg.GetUInt(field++));
        }


        // Cache is filled before answering so later Execute calls skip the network.
        GameDataStore.shieldLifetime = shieldLifetime;
        GameDataStore.shieldCooldown = shieldCooldown;
        GameDataStore.shieldvfx = shieldvfx;
        GameDataStore.ID = ID;

        succeedCallback = () => // So that this executes on the main thread
        {
            var serviceAnswer = answer as IServiceAnswer<ShieldStatsAnswer>;
            if (serviceAnswer != null && serviceAnswer.succeed != null)
            {
                serviceAnswer.succeed.Invoke(new ShieldStatsAnswer(
                    GameDataStore.shieldLifetime,
                    GameDataStore.shieldCooldown,
                    GameDataStore.shieldvfx,
                    GameDataStore.ID));
            }
        };

        // Marked done before the delayed answer runs.
        MarkCompleted();
    }

    void MarkCompleted()
    {
        isDone = true;
        progress = 1f;
        if (_onComplete != null)
        {
            _onComplete.Invoke(true);
        }
    }
}
