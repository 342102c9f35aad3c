using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// Maps player ids to machine (soldier) ids and back, per target type. An id that was never
/// registered throws KeyNotFoundException.
/// </summary>
sealed class PlayerIdRegistry
{
    readonly Dictionary<TargetType, Dictionary<int, int>> _machineByPlayer = new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    readonly Dictionary<TargetType, Dictionary<int, int>> _playerByMachine = new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());

    [Inject] internal ITargetLookup TargetLookup { private get; set; }

    /// <summary>
    /// Records which machine the player drives.
    /// </summary>
    public void RegisterMachine(TargetType targetType, int playerId, int machineId)
    {
        GetMap(_machineByPlayer, targetType)[playerId] = machineId;
    }

    /// <summary>
    /// Records which player drives the machine.
    /// </summary>
    public void RegisterPlayer(TargetType targetType, int playerId, int machineId)
    {
        GetMap(_playerByMachine, targetType)[machineId] = playerId;
    }

    public int CalculateSoldierId(TargetType targetType, int playerId)
    {
        return _machineByPlayer[targetType][playerId];
    }

    public int CalculatePlayerId(TargetType targetType, int machineId)
    {
        return _playerByMachine[targetType][machineId];
    }

    /// <summary>
    /// The team of the player who drives the machine.
    /// </summary>
    public int GetTeamId(TargetType targetType, int machineId)
    {
        return TargetLookup.GetOwnerTeam(CalculatePlayerId(targetType, machineId));
    }

    /// <summary>
    /// Whether the machine id is registered under the target type.
    /// </summary>
    public bool isType(TargetType targetType, int machineId)
    {
        Dictionary<int, int> players;
        return _playerByMachine.TryGetValue(targetType, out players) && players.ContainsKey(machineId);
    }

    static Dictionary<int, int> GetMap(Dictionary<TargetType, Dictionary<int, int>> maps, TargetType targetType)
    {
        if (!maps.ContainsKey(targetType))
        {
            maps[targetType] = new Dictionary<int, int>();
        }
        return maps[targetType];
    }
}
