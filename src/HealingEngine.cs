using Svelto.ES;

/// <summary>
/// The match's healing engine, added to the node engines root.
/// </summary>
sealed class HealingEngine : IEngine
{
}
