using System.Collections.Generic;

/// <summary>
/// Every registered target with its team, and which of them are local or allied.
/// </summary>
internal interface ITargetLookup
{
    void RegisterTarget(TargetType targetType, int id, int teamId);
    bool HasTarget(TargetType targetType, int id);
    /// <summary>
    /// Whether the id is registered as a target of the type.
    /// </summary>
    bool isType(TargetType targetType, int id);
    bool IsLocalTarget(TargetType targetType, int id);
    bool IsAllyTarget(TargetType targetType, int id);
    bool IsTeamBase(int id);
    int GetTargetCount(TargetType targetType, int teamId);
    int GetOwnerTeam(int playerId);
    /// <summary>
    /// The ids of every target of the type.
    /// </summary>
    List<int> GetTargetIds(TargetType targetType);
    int GetLocalTargetId();
    int GetMyTeamId();
    /// <summary>
    /// Whether a base of the local player's team is in the battle.
    /// </summary>
    bool HasMyTeamBase();
    /// <summary>
    /// Whether a base of another team is in the battle.
    /// </summary>
    bool HasEnemyTeamBase();
    /// <summary>
    /// The map has loaded once the local player's machine is registered in it.
    /// </summary>
    bool IsMapLoadCompleted();
    /// <summary>
    /// The loading stage the client is in, as the loading-stage info last named it.
    /// </summary>
    int GetCurLoadingSeqId();
    void SetCurLoadingSeqId(int seqId);
}
