/// <summary>
/// A player the session reports as ready for a slot: ids, names and team.
/// </summary>
internal sealed class SlotAssignment
{
    public SlotAssignment(uint playerId, string displayName, string userName, int teamId)
    {
        this.playerId = playerId;
        this.displayName = displayName;
        this.userName = userName;
        this.teamId = teamId;
    }

    public uint playerId { get; private set; }
    public string displayName { get; private set; }
    public string userName { get; private set; }
    public int teamId { get; private set; }
}
