using Svelto.Observer;

/// <summary>
/// Dispatches the id of each player whose weapons must be set up.
/// </summary>
sealed class PlayerWeaponService : Observable<int>
{
    public void EnsureWeapon(int playerId)
    {
        Dispatch(ref playerId);
    }
}
