using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.IoC.Extensions.Context;
using Xunit;

public class LockOnTests
{
    [Fact]
    public void LockOnStateReachesTheObserverOfTheContainersObservableUntilRemoved()
    {
        // As MainSimulation joins them: one observable in the container, the observer wraps it.
        var container = new ContextContainer(new ContextNotifier());
        container.BindSelf<LockOnStateObservable>();
        var observer = new LockOnStateObserver(container.Build<LockOnStateObservable>());
        var heard = new List<LockOnData>();
        Action<LockOnData> listener = heard.Add;
        observer.AddAction(listener);

        var data = new LockOnData(1, 2, 3, true);
        container.Build<LockOnStateObservable>().Dispatch(ref data);
        observer.RemoveAction(listener);
        container.Build<LockOnStateObservable>().Dispatch(ref data);

        LockOnData lockOn = Assert.Single(heard);
        Assert.Equal(1, lockOn.shooterId);
        Assert.Equal(2, lockOn.targetPlayerId);
        Assert.Equal(3, lockOn.targetMachineId);
        Assert.True(lockOn.hasAcquiredLock);
    }
}
