/// <summary>
/// Is told when the player's league badge has been unlocked.
/// </summary>
internal interface IBadgeState
{
    void NotifyBadgeUnlocked();
}
