/// <summary>
/// Brackets a teleport attempt and says whether the cooldown lets it happen.
/// </summary>
internal interface ITeleportCooldownController
{
    void TeleportAttemptStarted();
    void TeleportAttemptEnded();
    bool TeleportIsAllowed();
}
