using System;
using OWGameEvents;
using Svelto.IoC;
using Svelto.ServiceLayer;

/// <summary>
/// Relays own and enemy base events to the overlay; ticks only while the overlay is running and the
/// battle checks on TargetFilter both pass.
/// </summary>
internal sealed class TeamEventRelay : OWRunTimeDataCollector {
    private EventSubscriptionRegistry _subscriptions;
    private ServiceFactoryHost _serviceFactory;
    [Inject] internal EventSubscriptionRegistry Subscriptions {
        set { _subscriptions = value; }
        get { return _subscriptions; }
    }

    [Inject] internal ServiceFactoryHost ServiceFactory {
        set { _serviceFactory = value; }
        get { return _serviceFactory; }
    }

    protected override void RegisterToEvents() {
        base.RegisterToEvents();
        battleLeftObserver.AddAction(OnBattleLeft);

        // Team ids arrive asynchronously, so base subscriptions are made only once the answer
        // returns; a failed request shows the standard error window and leaves them unsubscribed.
        var teamIdsRequest = ((IServiceRequestFactory)ServiceFactory).Create<TeamIdsRequest>();
        teamIdsRequest.SetAnswer(new ServiceAnswer<int[]>(OnTeamIdsReceived,
            behaviour => {
                ErrorWindow.ShowStandardErrorWindow(behaviour);
            }));
        teamIdsRequest.Execute();
    }

    /// <summary>
    /// Expects at least two entries: index 0 is this player's team, index 1 the enemy team.
    /// </summary>
    private void OnTeamIdsReceived(int[] teamIds) {
        OnBaseStateRequestProcessed(teamIds[0], teamIds[1]);
    }

    private void OnBattleLeft() {
        SendBattleStateEvent(StringLookup.Get(1840006244));
    }

    private void OnBaseStateRequestProcessed(int myTeamId, int enemyTeamId) {
        Subscriptions.SubscribeBaseSetUp(myTeamId, new EventSubscriptionRegistry.ActionHandler(MyBaseSetUpCallback));
        Subscriptions.SubscribeBaseSetUp(enemyTeamId, new EventSubscriptionRegistry.ActionHandler(EnemyBaseSetUpCallback));

        Subscriptions.SubscribeBaseChanged(myTeamId, new EventSubscriptionRegistry.FloatHandler(OnChangeMyBase));
        Subscriptions.SubscribeBaseChanged(enemyTeamId, new EventSubscriptionRegistry.FloatHandler(OnChangeEnemyBase));

        Subscriptions.SubscribeBaseLost(myTeamId, new EventSubscriptionRegistry.EventHandler(MyBaseLostCallback));
        Subscriptions.SubscribeBaseLost(enemyTeamId, new EventSubscriptionRegistry.EventHandler(EnemyBaseLostCallback));
    }

    protected override void UnregisterFromEvents() {
        base.UnregisterFromEvents();
        battleLeftObserver.RemoveAction(OnBattleLeft);

        // Unsubscribing does not reuse the ids from the server answer; the enemy id is derived as
        // 1 - own id, so this assumes exactly two teams numbered 0 and 1 (own 0 gives enemy 1, own
        // 1 gives enemy 0).
        var myTeamId = TargetFilter.GetMyTeamId();
        var enemyTeamId = 1 - myTeamId;
        Subscriptions.UnsubscribeBaseSetUp(myTeamId, new EventSubscriptionRegistry.ActionHandler(MyBaseSetUpCallback));
        Subscriptions.UnsubscribeBaseSetUp(enemyTeamId, new EventSubscriptionRegistry.ActionHandler(EnemyBaseSetUpCallback));

        Subscriptions.UnsubscribeBaseChanged(myTeamId, new EventSubscriptionRegistry.FloatHandler(OnChangeMyBase));
        Subscriptions.UnsubscribeBaseChanged(enemyTeamId, new EventSubscriptionRegistry.FloatHandler(OnChangeEnemyBase));

        Subscriptions.UnsubscribeBaseLost(myTeamId, new EventSubscriptionRegistry.EventHandler(MyBaseLostCallback));
        Subscriptions.UnsubscribeBaseLost(enemyTeamId, new EventSubscriptionRegistry.EventHandler(EnemyBaseLostCallback));
    }

    public override void Tick(float dt) {
        if (!_overwolfRunning) {
            return;
        }
        if (TargetFilter.HasMyTeamBase() && TargetFilter.HasEnemyTeamBase()) {
            base.Tick(dt);
            TwoTeamsModesEvents(dt);
        }
    }

    private void OnChangeEnemyBase(float change) {
        // Fires only for a change of at least 3 and at most once per 5 units of the timer;
        // resetting the timer starts the next throttle window.
        if (change >= 3f && _enemyBaseEventsTimer >= 5f) {
            SendBattleStateEvent(StringLookup.Get(1840006270));
            _enemyBaseEventsTimer = 0f;
        }
    }

    private void OnChangeMyBase(float change) {
        // Same throttle as the enemy base: change of at least 3, then a 5-unit wait before this
        // event can fire again.
        if (change >= 3f && _myBaseEventsTimer >= 5f) {
            SendBattleStateEvent(StringLookup.Get(1840006299));
            _myBaseEventsTimer = 0f;
        }
    }

    private void EnemyBaseSetUpCallback() {
        SendBattleStateEvent(StringLookup.Get(1840006329));
    }

    private void MyBaseSetUpCallback() {
        SendBattleStateEvent(StringLookup.Get(1840006361));
    }

    private void MyBaseLostCallback() {
        SendBattleStateEvent(StringLookup.Get(1840006394));
    }

    private void EnemyBaseLostCallback() {
        SendBattleStateEvent(StringLookup.Get(1840006421));
    }

    /// <summary>
    /// The data payload is the same for every event apart from the player state value; only the
    /// name differs.
    /// </summary>
    private void SendBattleStateEvent(string eventName) {
        string[] data = new string[] {
            StringLookup.Get(1840007237),
            StringLookup.Get(1840007303),
            PlayerStateService.GetState().ToString(),
            StringLookup.Get(1840007317)
        };
        // Nothing is sent until the events database is open; events raised before that are
        // dropped, not queued.
        if (_databaseOpened) {
            // The shared builder is cleared before reuse so data from the previous event does not
            // carry over.
            _builder.Length = 0;
            for (var i = 0; i < data.Length; i++) {
                _builder.Append(data[i]);
            }
            var ev = new OwGameEventsDllWrapper.OwGameEvent();
            ev.SetName(EventTextCodec.EscapeJson(eventName));
            ev.SetData(EventTextCodec.EscapeJson(_builder.ToString()));
            OwGameEventsDllWrapper.owgame_events_trigger_event(instance.GetHandle(), ref ev);
        }
    }
}
