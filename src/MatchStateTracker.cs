/// <summary>
/// Owns the match state cached in GameDataStore; Clear drops it so the next request reads it anew.
/// </summary>
internal sealed class MatchStateTracker
{
    public void Clear()
    {
        GameDataStore.matchState = null;
    }
}
