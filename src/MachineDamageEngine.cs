using Svelto.ES;

/// <summary>
/// The match's machine damage engine, added to the node engines root.
/// </summary>
sealed class MachineDamageEngine : IEngine
{
}
