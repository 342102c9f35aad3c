using System.Collections.Generic;

/// <summary>
/// The machines a weapon may not lock on to, such as cloaked ones.
/// </summary>
public interface IPlayersExcludedFromLockOnComponent
{
    HashSet<int> playersExcludedFromLockOn { get; }
}
