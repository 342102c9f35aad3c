/// <summary>
/// The game the player is in.
/// </summary>
internal interface IGameSession
{
    string GetGameGuid();
}
