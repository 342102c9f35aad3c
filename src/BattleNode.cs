using Svelto.ES;

/// <summary>
/// A shield entity.
/// </summary>
sealed class BattleNode : NodeWithID
{
    public MatchEvents shield;
}
