/// <summary>
/// A player's id and the name to give them.
/// </summary>
internal sealed class PlayerNameData
{
    public PlayerNameData(uint playerId, string name)
    {
        PlayerId = playerId;
        Name = name;
    }

    public uint PlayerId { get; private set; }
    public string Name { get; private set; }
}
