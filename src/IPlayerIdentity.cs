/// <summary>
/// The local player's id and team.
/// </summary>
internal interface IPlayerIdentity
{
    int GetPlayerId();
    int GetTeamId();
}
