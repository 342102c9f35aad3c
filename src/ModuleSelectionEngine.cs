using Svelto.ES;

/// <summary>
/// The match's module selection engine, added to the node engines root.
/// </summary>
sealed class ModuleSelectionEngine : IEngine
{
}
