using System;
using System.Text;
using OWGameEvents;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;

/// <summary>
/// Base of the collectors that send battle events to the Overwolf game-events library. A collector
/// registers to its events at framework initialization only when an Overwolf client runs; each tick
/// reads whether the library's events database is open, and events are sent only while it is.
/// </summary>
internal abstract class OWRunTimeDataCollector : ITickable, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    protected static readonly OwGameEventsSession instance = new OwGameEventsSession();

    protected readonly StringBuilder _builder = new StringBuilder();
    protected bool _overwolfRunning;
    protected bool _databaseOpened;
    protected float _myBaseEventsTimer;
    protected float _enemyBaseEventsTimer;

    [Inject] internal ITargetLookup TargetFilter { get; set; }
    [Inject] internal BattleLeftObserver battleLeftObserver { get; set; }
    [Inject] internal BattleStateTracker BattleState { private get; set; }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        _overwolfRunning = instance.GetHandle() != IntPtr.Zero;
        if (_overwolfRunning)
        {
            RegisterToEvents();
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        if (_overwolfRunning)
        {
            UnregisterFromEvents();
        }
    }

    protected virtual void RegisterToEvents()
    {
        BattleState.OnPlayerHealthChanged += HandleOnPlayerHealthChanged;
    }

    protected virtual void UnregisterFromEvents()
    {
        BattleState.OnPlayerHealthChanged -= HandleOnPlayerHealthChanged;
    }

    public virtual void Tick(float dt)
    {
        _databaseOpened = OwGameEventsDllWrapper.owgame_events_is_database_open(instance.GetHandle());
    }

    /// <summary>
    /// Collectors that report health changes override this; the others ignore them.
    /// </summary>
    protected virtual void HandleOnPlayerHealthChanged(int playerID, int attackerID, int transitionData, TargetType type)
    {
    }

    /// <summary>
    /// The base event timers count up while both teams' bases are in the battle.
    /// </summary>
    protected void TwoTeamsModesEvents(float dt)
    {
        _myBaseEventsTimer += dt;
        _enemyBaseEventsTimer += dt;
    }

    /// <summary>
    /// Appends to _builder, which the caller has cleared. Only damage the local player takes
    /// (damage_received) or deals (damage_dealt) is sent.
    /// </summary>
    protected void HandleDamagingCase(int playerID, int attackerID, int transitionData, bool playerIsLocal, bool attackerIsLocal)
    {
        if (!_databaseOpened || (!playerIsLocal && !attackerIsLocal))
        {
            return;
        }

        _builder.Append(DataCollector.QUESTION).Append("player_id=").Append(playerID)
            .Append("&attacker_id=").Append(attackerID).Append("&damage=").Append(-transitionData)
            .Append(DataCollector.DATA);

        OwGameEventsDllWrapper.OwGameEvent owGameEvent = new OwGameEventsDllWrapper.OwGameEvent();
        owGameEvent.SetName(playerIsLocal ? "damage_received" : "damage_dealt");
        owGameEvent.SetData(_builder.ToString());
        OwGameEventsDllWrapper.owgame_events_trigger_event(instance.GetHandle(), ref owGameEvent);
    }
}
