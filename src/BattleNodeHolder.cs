using Svelto.ES;

/// <summary>
/// Registers a BattleNode built from this GameObject's components.
/// </summary>
sealed class BattleNodeHolder : UnityNodeHolder<BattleNode>
{
}
