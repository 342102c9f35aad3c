using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// The match's camera engine, added to the legacy engines root; ticked.
/// </summary>
sealed class CameraEngine : IEngine, ITickable
{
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
