using Svelto.ES;

/// <summary>
/// A module item (cloak, shield or teleport) with its owner and its power drain.
/// </summary>
sealed class CloakModuleNode : NodeWithID
{
    public ModuleItem module;
    public IWeaponOwnerComponent owner;
    public Simulation.IManaDrainComponent manaDrain;
}
