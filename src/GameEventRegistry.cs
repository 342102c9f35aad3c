using System;
using Svelto.DataStructures;

/// <summary>
/// Match events: kills, disconnections, damaged and changed items, and the two-player events.
/// Remove with the same delegate that was added.
/// </summary>
sealed class GameEventRegistry
{
    Action<int, int> _objectKilled;
    Action<int, int> _playerDisconnected;
    Action<int, int, FasterList<EquipmentItem>> _itemsDamaged;
    Action<int, FasterList<EquipmentItem>, bool> _itemsChanged;
    Action<int, int> _playersEvent;

    public void AddObjectKilledListener(Action<int, int> listener)
    {
        _objectKilled += listener;
    }

    public void RemoveObjectKilledListener(Action<int, int> listener)
    {
        _objectKilled -= listener;
    }

    public void AddPlayerDisconnectedListener(Action<int, int> listener)
    {
        _playerDisconnected += listener;
    }

    public void RemovePlayerDisconnectedListener(Action<int, int> listener)
    {
        _playerDisconnected -= listener;
    }

    /// <summary>
    /// Listeners get the shooter id, the target id and the damaged items.
    /// </summary>
    public void RegisterItemsDamagedListener(Action<int, int, FasterList<EquipmentItem>> listener)
    {
        _itemsDamaged += listener;
    }

    public void UnregisterItemsDamagedListener(Action<int, int, FasterList<EquipmentItem>> listener)
    {
        _itemsDamaged -= listener;
    }

    /// <summary>
    /// Listeners get the player id, its changed items and whether they were destroyed.
    /// </summary>
    public void AddItemsChangedListener(Action<int, FasterList<EquipmentItem>, bool> listener)
    {
        _itemsChanged += listener;
    }

    public void RemoveItemsChangedListener(Action<int, FasterList<EquipmentItem>, bool> listener)
    {
        _itemsChanged -= listener;
    }

    /// <summary>
    /// Listeners get the two player ids taking part.
    /// </summary>
    public void AddPlayersEventListener(Action<int, int> listener)
    {
        _playersEvent += listener;
    }

    public void RemovePlayersEventListener(Action<int, int> listener)
    {
        _playersEvent -= listener;
    }

    public void NotifyObjectKilled(int killedId, int killerId)
    {
        if (_objectKilled != null)
            _objectKilled(killedId, killerId);
    }

    public void NotifyItemsDamaged(int shooterId, int targetId, FasterList<EquipmentItem> items)
    {
        if (_itemsDamaged != null)
            _itemsDamaged(shooterId, targetId, items);
    }

    public void NotifyPlayerDisconnected(int playerId, int reason)
    {
        if (_playerDisconnected != null)
            _playerDisconnected(playerId, reason);
    }
}
