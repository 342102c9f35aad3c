using Svelto.ES.Legacy;
using Svelto.Ticker;

/// <summary>
/// Resets the match's state; the composition root adds it as a legacy engine, a tickable and a
/// component.
/// </summary>
internal interface IGameReset : IEngine, ITickable, IComponent
{
    void Reset();
}
