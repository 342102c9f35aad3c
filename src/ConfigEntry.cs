/// <summary>
/// One entry of a config table or player list: its id, name and team, whether the player is still
/// waiting, and a raw numeric value that intValue reads as an int.
/// </summary>
internal sealed class ConfigEntry
{
    public int id;
    public string name;
    public int team;
    public bool isWaitingPlayer;
    public long rawValue;

    public int intValue
    {
        get { return (int)rawValue; }
    }
}
