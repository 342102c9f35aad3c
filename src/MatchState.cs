using System.Collections.Generic;

/// <summary>
/// The match's piece times and the server time they were read at.
/// </summary>
internal sealed class MatchState
{
    public Dictionary<uint, List<uint>> pieceTimeMap;
    public float serverTime;

    public MatchState()
    {
    }

    /// <summary>
    /// Copies the state, lists included, so changes to the copy leave the original alone.
    /// </summary>
    public MatchState(MatchState other)
    {
        pieceTimeMap = new Dictionary<uint, List<uint>>();
        foreach (KeyValuePair<uint, List<uint>> piece in other.pieceTimeMap)
            pieceTimeMap.Add(piece.Key, new List<uint>(piece.Value));
        serverTime = other.serverTime;
    }
}
