using Svelto.ES;
using Svelto.Ticker;

/// <summary>
/// The match's teleport engine, added to the node engines root; ticked.
/// </summary>
sealed class TeleportEngine : IEngine, ITickable
{
    public TeleportEngine(TeleportSettingsReader settingsReader)
    {
    }

    void ITickable.Tick(float deltaSec)
    {
    }
}
