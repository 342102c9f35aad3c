/// <summary>
/// Turns blocking on or off with a single boolean setter.
/// </summary>
internal interface InteractionBlocker
{
    void SetBlocked(bool blocked);
}
