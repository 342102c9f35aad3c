using Svelto.Context;
using Svelto.ES;

/// <summary>
/// The match's fire button audio engine, added to the node engines root; told when the framework is
/// destroyed.
/// </summary>
sealed class FireButtonAudioEngine : IEngine, IWaitForFrameworkDestruction
{
    public FireButtonAudioEngine(FirePressedObservable firePressedObservable)
    {
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
    }
}
