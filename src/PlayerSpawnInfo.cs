/// <summary>
/// Who spawned: the player's id, team and name.
/// </summary>
sealed class PlayerSpawnInfo
{
    public int playerId;
    public int teamId;
    public string PlayerName;
}
