/// <summary>
/// Holds whether the player's league badge has been unlocked.
/// </summary>
internal sealed class BadgeState : IBadgeState
{
    public bool IsUnlocked { get; private set; }

    public void NotifyBadgeUnlocked()
    {
        IsUnlocked = true;
    }
}
