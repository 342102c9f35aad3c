using Svelto.ES.Legacy;

/// <summary>
/// The match's world switch engine, added to the legacy engines root with the world switch
/// dispatcher.
/// </summary>
sealed class WorldSwitchEngine : IEngine
{
    readonly IDispatchWorldSwitching _worldSwitching;

    public WorldSwitchEngine(IDispatchWorldSwitching worldSwitching)
    {
        _worldSwitching = worldSwitching;
    }

    void IEngine.Add(IComponent component)
    {
    }

    void IEngine.Remove(IComponent component)
    {
    }
}
