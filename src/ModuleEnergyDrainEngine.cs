using Svelto.ES;

/// <summary>
/// The match's module energy drain engine, added to the node engines root.
/// </summary>
sealed class ModuleEnergyDrainEngine : IEngine
{
    public ModuleEnergyDrainEngine(ModuleSettingsReader settingsReader)
    {
    }
}
