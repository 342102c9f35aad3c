using Svelto.ES;

/// <summary>
/// The match's shield module engine, added to the node engines root.
/// </summary>
sealed class ShieldModuleEngine : IEngine
{
    public ShieldModuleEngine(ModuleSettingsReader settingsReader)
    {
    }
}
