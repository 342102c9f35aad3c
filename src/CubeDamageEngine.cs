using Svelto.ES;

/// <summary>
/// The match's cube damage engine, added to the node engines root.
/// </summary>
sealed class CubeDamageEngine : IEngine
{
}
