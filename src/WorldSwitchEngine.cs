using Svelto.ES.Legacy;

/// <summary>
/// The match's world switch engine, added to the legacy engines root.
/// </summary>
sealed class WorldSwitchEngine : IEngine
{
    void IEngine.Add(IComponent component)
    {
    }

    void IEngine.Remove(IComponent component)
    {
    }
}
