using Svelto.ES.Legacy;
using Svelto.ServiceLayer;
using Svelto.Ticker;

/// <summary>
/// The match's service request engine, added to the legacy engines root; ticked.
/// </summary>
sealed class ServiceRequestEngine : IEngine, ITickable
{
    public ServiceRequestEngine(IServiceRequestFactory serviceRequestFactory)
    {
    }

    void IEngine.Add(IComponent component)
    {
    }

    void IEngine.Remove(IComponent component)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }
}
