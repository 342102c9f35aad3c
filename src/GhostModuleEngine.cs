using Svelto.ES;

/// <summary>
/// The match's ghost module engine, added to the node engines root.
/// </summary>
sealed class GhostModuleEngine : IEngine
{
    public GhostModuleEngine(ModuleSettingsReader settingsReader)
    {
    }
}
