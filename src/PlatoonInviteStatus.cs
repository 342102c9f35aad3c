/// <summary>
/// Tracks a platoon invite's state, stored in a byte, with None as the last value.
/// </summary>
internal enum PlatoonInviteStatus : byte
{
    InviteSent,
    InvitePending,
    Accepted,
    None
}
