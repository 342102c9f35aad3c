using System.Collections.Generic;
using Svelto.ES.Legacy;

/// <summary>
/// Keeps every resettable component the engines root hands it and resets them all on Reset.
/// </summary>
internal sealed class GameReset : IGameReset
{
    readonly List<IResettable> _resettables = new List<IResettable>();

    public void Add(IComponent component)
    {
        if (component is IResettable)
            _resettables.Add((IResettable)component);
    }

    public void Remove(IComponent component)
    {
        if (component is IResettable)
            _resettables.Remove((IResettable)component);
    }

    public void Tick(float deltaSec)
    {
    }

    public void Reset()
    {
        foreach (IResettable resettable in _resettables.ToArray())
            resettable.Reset();
    }
}
