/// <summary>
/// How far the player's platoon is in the matchmaking queue.
/// </summary>
internal enum QueueStatus
{
    None,
    MembersQueued,
    PartiallyQueued,
    AllQueued
}
