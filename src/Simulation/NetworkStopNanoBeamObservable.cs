using Svelto.Observer;

namespace Simulation
{
    /// <summary>
    /// Dispatches the local instance ID of each nano beam projectile the network asks to stop.
    /// </summary>
    public class NetworkStopNanoBeamObservable : Observable<int>
    {
    }
}
