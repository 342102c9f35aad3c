using Svelto.Observer;

/// <summary>
/// Hands each respawned player's id its observable dispatches to the added actions.
/// </summary>
sealed class PlayerRespawnEvent : IntraNamespacesObserver<int>
{
    public PlayerRespawnEvent(Observable<int> playerRespawns) : base(playerRespawns)
    {
    }
}
