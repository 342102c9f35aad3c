using Svelto.ES;

/// <summary>
/// The match's module range engine, added to the node engines root.
/// </summary>
sealed class ModuleRangeEngine : IEngine
{
    public ModuleRangeEngine(ModuleSettingsReader settingsReader)
    {
    }
}
