using OWGameEvents;
using Svelto.IoC;

/// <summary>
/// Sends player, bot and room-left events to the game events library when its database is open.
/// </summary>
sealed class GameEventCollector : OWRunTimeDataCollector
{
    [Inject] internal BattleStateTracker BattleTracker { get; set; }

    protected override void RegisterToEvents()
    {
        base.RegisterToEvents();

        battleLeftObserver.AddAction(RoomLeftCallback);
        BattleTracker.OnDataLoaded += SendPlayerDataEvent;
    }

    protected override void UnregisterFromEvents()
    {
        base.UnregisterFromEvents();

        battleLeftObserver.RemoveAction(RoomLeftCallback);
        BattleTracker.OnDataLoaded -= SendPlayerDataEvent;
    }

    void SendPlayerDataEvent(int playerID)
    {
        string eventName;
        string[] data;

        // Players get reference ID and name; everything else is logged as a bot with its ID only.
        if (TargetFilter.IsLocalTarget(TargetType.Player, playerID))
        {
            const string msg = "player_data_received";
            data = new string[] {
                        DataCollector.QUESTION, "event1=", "player_referenceid", "=",
                        playerID.ToString(), "&", "player_name", "=", AppContext.GetInstance().GetUserName(),
                        DataCollector.DATA };
            eventName = msg;

            // With the database closed the event is dropped, not queued.
            if (_databaseOpened)
            {
                // The shared builder is reset before each event so earlier text does not leak in.
                _builder.Length = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    _builder.Append(data[i]);
                }

                OwGameEventsDllWrapper.OwGameEvent owGameEvent = new OwGameEventsDllWrapper.OwGameEvent();
                owGameEvent.SetName(eventName);
                owGameEvent.SetData(_builder.ToString());
                OwGameEventsDllWrapper.owgame_events_trigger_event(instance.GetHandle(), ref owGameEvent);
            }
        }
        else
        {
            const string msg = "bot_data_received";
            data = new string[] {
                        DataCollector.QUESTION, "bot_id", "=",
                        playerID.ToString(), DataCollector.DATA };
            eventName = msg;

            if (_databaseOpened)
            {
                _builder.Length = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    _builder.Append(data[i]);
                }

                OwGameEventsDllWrapper.OwGameEvent owGameEvent = new OwGameEventsDllWrapper.OwGameEvent();
                owGameEvent.SetName(eventName);
                owGameEvent.SetData(_builder.ToString());
                OwGameEventsDllWrapper.owgame_events_trigger_event(instance.GetHandle(), ref owGameEvent);
            }
        }
    }

    void RoomLeftCallback()
    {
        const string msg = "room_left";
        var data = new string[] {
                DataCollector.QUESTION, "sumof_other_players", "=",
                AIBase.token.ToString(), DataCollector.DATA };
        string eventName = msg;

        if (_databaseOpened)
        {
            _builder.Length = 0;
            for (int i = 0; i < data.Length; i++)
            {
                _builder.Append(data[i]);
            }

            OwGameEventsDllWrapper.OwGameEvent owGameEvent = new OwGameEventsDllWrapper.OwGameEvent();
            owGameEvent.SetName(eventName);
            owGameEvent.SetData(_builder.ToString());
            OwGameEventsDllWrapper.owgame_events_trigger_event(instance.GetHandle(), ref owGameEvent);
        }
    }

    protected override void HandleOnPlayerHealthChanged(int playerID, int attackerID, int transitionData, TargetType type)
    {
        bool playerIsLocal = TargetFilter.IsLocalTarget(TargetType.Player, playerID);
        bool attackerIsLocal = TargetFilter.IsLocalTarget(TargetType.Player, attackerID);

        // Cleared here even when no damage is handled.
        _builder.Length = 0;

        // Only negative transitions, i.e. damage, are reported; healing is ignored.
        if (transitionData < 0)
            HandleDamagingCase(playerID, attackerID, transitionData, playerIsLocal, attackerIsLocal);
    }
}
