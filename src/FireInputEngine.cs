using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's fire input engine, added to the node engines root; ticked.
/// </summary>
sealed class FireInputEngine : IEngine, ITickable
{
    public FireInputEngine(FirePressedObservable firePressedObservable)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }
}
