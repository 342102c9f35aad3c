using Svelto.ES.Legacy;
using Svelto.Tasks;

/// <summary>
/// The match's world switch engine, added to the legacy engines root with the world switch
/// dispatcher: the match switches the world to the network game as it starts.
/// </summary>
sealed class WorldSwitchEngine : IEngine
{
    readonly IDispatchWorldSwitching _worldSwitching;

    public WorldSwitchEngine(IDispatchWorldSwitching worldSwitching)
    {
        _worldSwitching = worldSwitching;
        TaskRunner.Instance.Run(_worldSwitching.SwitchWorld(true, false), false);
    }

    void IEngine.Add(IComponent component)
    {
    }

    void IEngine.Remove(IComponent component)
    {
    }
}
