using Svelto.ES;

/// <summary>
/// The match's health events engine, added to the node engines root.
/// </summary>
sealed class HealthEventsEngine : IEngine
{
    public HealthEventsEngine(HealthChangedObservable healthChangedObservable,
                              MachineDestroyedObservable machineDestroyedObservable)
    {
    }
}
