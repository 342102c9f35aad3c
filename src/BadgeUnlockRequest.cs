using ExitGames.Client.Photon;

/// <summary>
/// Asks for the state of the player's league badge slot: whether it is enabled, which slot it is
/// and whether it is still locked.
/// </summary>
internal sealed class BadgeUnlockRequest : PhotonQueryRequest<ItemSlotState>
{
    public BadgeUnlockRequest() : base("BadgeUnlock", "GetBadgeSlotState", 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 90;
    }

    protected override ItemSlotState ParseResponse(OperationResponse response)
    {
        return new ItemSlotState((bool)response.Parameters[1], (int)response.Parameters[2], (bool)response.Parameters[3]);
    }
}
