/*
 * Teams are kept per target type in a nested map from target type to target id to team id; the
 * type keys use their own comparer. RegisterTarget fills the map, and registering an id again
 * overwrites its team. The local and ally checks compare against the player id and team id that
 * the injected PlayerIdentity returns at the time of the call, so PlayerIdentity must be set
 * before they are used. The loading sequence id is a plain value stored alongside.
 */
using System.Collections.Generic;
using Svelto.IoC;

/// <summary>
/// Keeps each target's team. The local player is the one IPlayerIdentity names; a target is an
/// ally when its team is the local player's.
/// </summary>
sealed class TargetingService : ITargetLookup
{
    readonly Dictionary<TargetType, Dictionary<int, int>> _teams = new Dictionary<TargetType, Dictionary<int, int>>(new TargetTypeComparer());
    int _curLoadingSeqId;

    [Inject] internal IPlayerIdentity PlayerIdentity { private get; set; }

    public void RegisterTarget(TargetType targetType, int id, int teamId)
    {
        if (!_teams.ContainsKey(targetType))
        {
            // The inner map for a type is created on the first registration of that type and never
            // removed.
            _teams[targetType] = new Dictionary<int, int>();
        }
        _teams[targetType][id] = teamId;
    }

    public bool HasTarget(TargetType targetType, int id)
    {
        Dictionary<int, int> teams;
        return _teams.TryGetValue(targetType, out teams) && teams.ContainsKey(id);
    }

    public bool isType(TargetType targetType, int id)
    {
        return HasTarget(targetType, id);
    }

    public bool IsLocalTarget(TargetType targetType, int id)
    {
        return targetType == TargetType.Player && id == GetLocalTargetId();
    }

    /// <summary>
    /// An unregistered target is not an ally.
    /// </summary>
    public bool IsAllyTarget(TargetType targetType, int id)
    {
        // HasTarget is checked first so that the indexer cannot throw for an unknown type or id.
        return HasTarget(targetType, id) && _teams[targetType][id] == GetMyTeamId();
    }

    public bool IsTeamBase(int id)
    {
        return HasTarget(TargetType.TeamBase, id);
    }

    public int GetTargetCount(TargetType targetType, int teamId)
    {
        // Counts the ids whose team equals teamId: team bases {5: 1, 6: 2, 7: 1} with teamId 1
        // give 2, and an unknown type gives 0.
        int count = 0;
        Dictionary<int, int> teams;
        if (_teams.TryGetValue(targetType, out teams))
        {
            foreach (int team in teams.Values)
            {
                if (team == teamId)
                {
                    count++;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// Throws KeyNotFoundException for a player that was never registered.
    /// </summary>
    public int GetOwnerTeam(int playerId)
    {
        return _teams[TargetType.Player][playerId];
    }

    public List<int> GetTargetIds(TargetType targetType)
    {
        Dictionary<int, int> teams;
        if (_teams.TryGetValue(targetType, out teams))
        {
            return new List<int>(teams.Keys);
        }
        return new List<int>();
    }

    public int GetLocalTargetId()
    {
        return PlayerIdentity.GetPlayerId();
    }

    public int GetMyTeamId()
    {
        return PlayerIdentity.GetTeamId();
    }

    public bool HasMyTeamBase()
    {
        return GetTargetCount(TargetType.TeamBase, GetMyTeamId()) > 0;
    }

    public bool HasEnemyTeamBase()
    {
        Dictionary<int, int> teams;
        if (_teams.TryGetValue(TargetType.TeamBase, out teams))
        {
            foreach (int team in teams.Values)
            {
                // Any base belonging to a team other than the local player's gives true at once.
                if (team != GetMyTeamId())
                {
                    return true;
                }
            }
        }
        return false;
    }

    public bool IsMapLoadCompleted()
    {
        // True once the local player's own id has been registered as a Player target.
        return HasTarget(TargetType.Player, GetLocalTargetId());
    }

    public int GetCurLoadingSeqId()
    {
        return _curLoadingSeqId;
    }

    public void SetCurLoadingSeqId(int seqId)
    {
        _curLoadingSeqId = seqId;
    }
}
