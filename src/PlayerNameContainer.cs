using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// The names of the players that have spawned, by player id.
/// </summary>
internal sealed class PlayerNameContainer : EngineBase
{
    readonly Dictionary<int, string> _names = new Dictionary<int, string>();

    [Inject] public EventBus PlayerSpawnEvents { private get; set; }

    void EngineBase.OnDependenciesInjected()
    {
        PlayerSpawnEvents.AddPlayerSpawnedListener(OnPlayerSpawned);
    }

    void OnPlayerSpawned(PlayerSpawnInfo spawnInfo)
    {
        _names[spawnInfo.playerId] = spawnInfo.PlayerName;
    }

    public bool HasName(int playerId)
    {
        return _names.ContainsKey(playerId);
    }
}
