using Svelto.Context;

/// <summary>
/// The match scene's context object: it creates the match's composition root.
/// </summary>
public sealed class SimulationContext : UnityContext<MatchSimulation>
{
}
