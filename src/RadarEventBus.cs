/*
 * Keeps one multicast delegate per event. The Add and Remove methods combine listeners into the
 * delegate or take them out of it. The Raise methods call every listener in the order they were
 * added, passing the player id and the radar unchanged.
 */
using System;

/// <summary>
/// Tells its listeners when a player's radar is activated or deactivated, with the radar.
/// </summary>
sealed class RadarEventBus
{
    Action<int, CubeEnemyRadar> _radarActivated;
    Action<int, CubeEnemyRadar> _radarDeactivated;

    public void AddRadarActivatedListener(Action<int, CubeEnemyRadar> listener)
    {
        _radarActivated += listener;
    }

    public void RemoveRadarActivatedListener(Action<int, CubeEnemyRadar> listener)
    {
        _radarActivated -= listener;
    }

    public void AddRadarDeactivatedListener(Action<int, CubeEnemyRadar> listener)
    {
        _radarDeactivated += listener;
    }

    public void RemoveRadarDeactivatedListener(Action<int, CubeEnemyRadar> listener)
    {
        _radarDeactivated -= listener;
    }

    public void RaiseRadarActivated(int playerId, CubeEnemyRadar radar)
    {
        // The null check means that raising an event with no listeners does nothing instead of
        // throwing NullReferenceException.
        if (_radarActivated != null)
        {
            _radarActivated(playerId, radar);
        }
    }

    public void RaiseRadarDeactivated(int playerId, CubeEnemyRadar radar)
    {
        if (_radarDeactivated != null)
        {
            _radarDeactivated(playerId, radar);
        }
    }
}
