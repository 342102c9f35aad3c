using Svelto.ES;

/// <summary>
/// The match's module activation cost engine, added to the node engines root.
/// </summary>
sealed class ModuleActivationCostEngine : IEngine
{
    public ModuleActivationCostEngine(ModuleSettingsReader settingsReader)
    {
    }
}
