using Svelto.Observer;

namespace Simulation
{
    /// <summary>
    /// Hands its actions the power cost of each shot the local player fires.
    /// </summary>
    public class WeaponFiredObserver : IntraNamespacesObserver<float>
    {
        public WeaponFiredObserver(WeaponFiredObservable observable) : base(observable)
        {
        }
    }
}
