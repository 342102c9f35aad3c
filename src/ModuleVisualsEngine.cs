using Svelto.ES;

/// <summary>
/// The match's module visuals engine, added to the node engines root.
/// </summary>
sealed class ModuleVisualsEngine : IEngine
{
}
