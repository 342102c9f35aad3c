/*
 * Updates a damage animation view for the local player only. On injection it subscribes to
 * health-initialized and damage events from the stats bus, and each event is passed on only when
 * the target lookup says the target is local. The view must be set before such an event arrives,
 * because the handlers use it unchecked. The subscriptions stay until UnsubscribeEvents is called.
 */
using Simulation;
using Svelto.IoC;

internal sealed class PlayerDamageAnimationHandler : EngineBase
{
    private PlayerDamageAnimationView damageAnimationView;
    private ITargetLookup targetLookup;
    private IStatsEventBus statsEvents;

    void EngineBase.OnDependenciesInjected()
    {
        StatsEvents.AddHealthInitializedListener(OnHealthInitialized);
        StatsEvents.AddDamageListener(OnDamageReceived);
    }

    [Inject]
    internal ITargetLookup TargetLookup
    {
        private get { return targetLookup; }
        set { targetLookup = value; }
    }

    [Inject]
    internal IStatsEventBus StatsEvents
    {
        private get { return statsEvents; }
        set { statsEvents = value; }
    }

    public void SetDamageAnimationView(PlayerDamageAnimationView view)
    {
        damageAnimationView = view;
    }

    private void OnDamageReceived(int shooterId, int targetId, int health, TargetType targetType)
    {
        if (TargetLookup.IsLocalTarget(targetType, targetId))
        {
            damageAnimationView.UpdateBar(health);
        }
    }

    private void OnHealthInitialized(int playerId, int health)
    {
        if (TargetLookup.IsLocalTarget(TargetType.Player, playerId))
        {
            // The starting health is passed as both arguments.
            damageAnimationView.InitHealth(health, health);
        }
    }

    /// <summary>
    /// This removes the listeners added in OnDependenciesInjected.
    /// </summary>
    public void UnsubscribeEvents()
    {
        StatsEvents.RemoveHealthInitializedListener(OnHealthInitialized);
        StatsEvents.RemoveDamageListener(OnDamageReceived);
    }
}
