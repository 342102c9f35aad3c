/*
 * Defines the lock-on payload and its observer types. A LockOnData value records the shooter, the
 * targeted player and machine, and whether a lock was acquired. The observable/observer pair
 * passes such values through the Svelto.Observer base classes.
 */
using Svelto.Observer;

namespace Simulation
{
    public struct LockOnData
    {
        public int shooterId;
        public int targetPlayerId;
        public int targetMachineId;
        public bool hasAcquiredLock;

        public LockOnData(int shooter, int targetPlayer, int targetMachine, bool hasLock)
        {
            shooterId = shooter;
            targetPlayerId = targetPlayer;
            targetMachineId = targetMachine;
            hasAcquiredLock = hasLock;
        }
    }

    public class LockOnStateObservable : Observable<LockOnData>
    {
    }

    public class LockOnStateObserver : IntraNamespacesObserver<LockOnData>
    {
        public LockOnStateObserver(LockOnStateObservable observable) : base(observable)
        {
        }
    }
}
