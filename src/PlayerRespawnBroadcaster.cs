using Svelto.Observer;

/// <summary>
/// Dispatches player respawns, by player ID, to the PlayerRespawnEvent wrapped around it.
/// </summary>
public class PlayerRespawnBroadcaster : Observable<int>
{
}
