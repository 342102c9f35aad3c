/// <summary>
/// Holds the local player's identity once the session has assigned it.
/// </summary>
sealed class PlayerIdentityProvider : IPlayerIdentity
{
    int _playerId;
    int _teamId;

    public void SetLocalPlayer(int playerId, int teamId)
    {
        _playerId = playerId;
        _teamId = teamId;
    }

    public int GetPlayerId()
    {
        return _playerId;
    }

    public int GetTeamId()
    {
        return _teamId;
    }
}
