using Svelto.Context;
using Svelto.ES;

/// <summary>
/// The match's module energy engine, added to the node engines root; told when the framework is
/// destroyed.
/// </summary>
sealed class ModuleEnergyEngine : IEngine, IWaitForFrameworkDestruction
{
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
