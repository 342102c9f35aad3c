using Svelto.ES;

/// <summary>
/// The match's module activation engine, added to the node engines root.
/// </summary>
sealed class ModuleActivationEngine : IEngine
{
}
