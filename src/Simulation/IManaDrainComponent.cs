namespace Simulation
{
    /// <summary>
    /// Drains a machine's power at drainRate while activated, and tells when the power has run out.
    /// </summary>
    public interface IManaDrainComponent
    {
        float drainRate { get; set; }
        Dispatcher<IManaDrainComponent, bool> activateManaDraining { get; }
        Dispatcher<IManaDrainComponent, int> manaDrained { get; }
    }
}
