using System;

/// <summary>
/// Spawn and death notifications for machines. Remove with the same delegate that was added.
/// </summary>
sealed class EventBus
{
    Action<PlayerSpawnInfo> _playerSpawned;
    Action<PlayerSpawnInfo> _remotePlayerSpawned;
    Action<PlayerSpawnInfo> _death;

    public void AddPlayerSpawnedListener(Action<PlayerSpawnInfo> listener)
    {
        _playerSpawned += listener;
    }

    public void RemovePlayerSpawnedListener(Action<PlayerSpawnInfo> listener)
    {
        _playerSpawned -= listener;
    }

    public void AddRemotePlayerSpawnedListener(Action<PlayerSpawnInfo> listener)
    {
        _remotePlayerSpawned += listener;
    }

    public void AddDeathAction(Action<PlayerSpawnInfo> listener)
    {
        _death += listener;
    }

    public void RemoveDeathAction(Action<PlayerSpawnInfo> listener)
    {
        _death -= listener;
    }

    public void RaisePlayerSpawned(PlayerSpawnInfo info)
    {
        if (_playerSpawned != null)
        {
            _playerSpawned(info);
        }
    }

    public void RaiseRemotePlayerSpawned(PlayerSpawnInfo info)
    {
        if (_remotePlayerSpawned != null)
        {
            _remotePlayerSpawned(info);
        }
    }

    Action<TowerStateEvent> _towerSpawned;
    Action<TowerStateEvent> _towerDestroyed;

    public void AddTowerSpawnedListener(Action<TowerStateEvent> listener)
    {
        _towerSpawned += listener;
    }

    public void AddTowerDestroyedListener(Action<TowerStateEvent> listener)
    {
        _towerDestroyed += listener;
    }

    /// <summary>
    /// Tells the tower-spawned listeners that a tower or team base spawned.
    /// </summary>
    public void Publish(TowerStateEvent towerEvent)
    {
        if (_towerSpawned != null)
            _towerSpawned(towerEvent);
    }

    public void PublishTowerDestroyed(TowerStateEvent towerEvent)
    {
        if (_towerDestroyed != null)
            _towerDestroyed(towerEvent);
    }
}
