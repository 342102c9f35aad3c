using Svelto.ES;

/// <summary>
/// The match's death engine, added to the node engines root.
/// </summary>
sealed class DeathEngine : IEngine
{
}
