/// <summary>
/// Keeps the match's players (GameDataStore.Players): each registered under its player id with its
/// slot, display name and team; the user name stays with the session.
/// </summary>
internal sealed class SaveService
{
    public void RegisterPlayer(uint playerId, string displayName, string userName, int teamId, int slot)
    {
        GameDataStore.Players[playerId] = new ConfigEntry { id = slot, name = displayName, team = teamId };
    }
}
