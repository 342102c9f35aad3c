/// <summary>
/// Holds the guid of the game the player is in.
/// </summary>
internal sealed class GameSession : IGameSession
{
    string _gameGuid;

    public void SetGameGuid(string gameGuid)
    {
        _gameGuid = gameGuid;
    }

    public string GetGameGuid()
    {
        return _gameGuid;
    }
}
