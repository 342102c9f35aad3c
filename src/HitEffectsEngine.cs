using Svelto.ES;

/// <summary>
/// The match's hit effects engine, added to the node engines root.
/// </summary>
sealed class HitEffectsEngine : IEngine
{
}
