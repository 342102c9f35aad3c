using Svelto.Context;

/// <summary>
/// The match context's framework notifier.
/// </summary>
sealed class SimulationContextNotifier : ContextNotifier
{
}
