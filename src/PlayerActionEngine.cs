using Svelto.ES.Legacy;

/// <summary>
/// The match's player action engine, added to the legacy engines root.
/// </summary>
sealed class PlayerActionEngine : IEngine
{
    void IEngine.Add(IComponent component)
    {
    }

    void IEngine.Remove(IComponent component)
    {
    }
}
