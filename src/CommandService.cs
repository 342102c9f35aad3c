using System.Collections.Generic;

/// <summary>
/// Keeps the voyages that were killed.
/// </summary>
internal sealed class CommandService
{
    readonly HashSet<int> _killedVoyages = new HashSet<int>();

    public void KillVoyage(int voyageId)
    {
        _killedVoyages.Add(voyageId);
    }
}
