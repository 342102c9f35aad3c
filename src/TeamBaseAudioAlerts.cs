/*
 * Plays an audio alert when a team base takes damage. It listens to item-damage events between
 * framework initialization and destruction, and allows at most one alert every 10 seconds.
 */
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

sealed class TeamBaseAudioAlerts : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    float _lastAlertTime;

    [Inject]
    public GameEventRegistry MatchEvents { private get; set; }

    [Inject]
    public ITargetLookup TargetLookup { private get; set; }

    [Inject]
    public CommandBuilder CommandFactory { private get; set; }

    /// <summary>
    /// Registration and unregistration use the same method group, so the same handler is removed on
    /// destruction.
    /// </summary>
    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        MatchEvents.RegisterItemsDamagedListener(OnItemsDamaged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        MatchEvents.UnregisterItemsDamagedListener(OnItemsDamaged);
    }

    /// <summary>
    /// Only the target matters; the shooter and damaged items are ignored.
    /// </summary>
    void OnItemsDamaged(int shooterId, int targetId, FasterList<EquipmentItem> items)
    {
        if (TargetLookup.IsTeamBase(targetId))
            PlayAlert(AudioFabricGameEvents.TeamBaseUnderAttack);
    }

    void PlayAlert(AudioFabricGameEvents audioEvent)
    {
        // `_lastAlertTime` starts at 0, so the first alert can only play once Time.time passes 10.
        // For example, a hit at 12 s plays, and then a hit at 18 s is skipped.
        float elapsed = Time.time - _lastAlertTime;
        if (elapsed > 10f)
        {
            _lastAlertTime = Time.time;
            // Builds a play-audio command with the event's string, taken by its enum value, and
            // runs it at once.
            CommandFactory.Build<PlayAudioEventCommand>().Inject(AudioFabricEvent.StringEvents[(int)audioEvent]).Execute();
        }
    }
}
