using System.Collections.Generic;

/// <summary>
/// The targets taking part in the session, per target type.
/// </summary>
sealed class SessionState
{
    readonly Dictionary<TargetType, HashSet<int>> _targets = new Dictionary<TargetType, HashSet<int>>(new TargetTypeComparer());

    public void AddTarget(TargetType targetType, int id)
    {
        if (!_targets.ContainsKey(targetType))
        {
            _targets[targetType] = new HashSet<int>();
        }
        _targets[targetType].Add(id);
    }

    public bool IsTargetValid(TargetType targetType, int id)
    {
        HashSet<int> ids;
        return _targets.TryGetValue(targetType, out ids) && ids.Contains(id);
    }

    /// <summary>
    /// Whether the session holds a structure under the type and id.
    /// </summary>
    public bool TryGetStructure(TargetType targetType, int id)
    {
        return IsTargetValid(targetType, id);
    }
}
