using Svelto.Observer;

namespace Simulation
{
    /// <summary>
    /// Hands its actions the local instance ID of each nano beam projectile the network asks to
    /// stop.
    /// </summary>
    public class NetworkStopNanoBeamObserver : IntraNamespacesObserver<int>
    {
        public NetworkStopNanoBeamObserver(Observable<int> observable) : base(observable)
        {
        }
    }
}
