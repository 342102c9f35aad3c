/// <summary>
/// An attempt lasts from its start to its end; a teleport is allowed unless another attempt is
/// still running, so attempts that overlap teleport only once.
/// </summary>
internal sealed class TeleportCooldownController : ITeleportCooldownController
{
    int _attemptsRunning;

    public void TeleportAttemptStarted()
    {
        _attemptsRunning++;
    }

    public void TeleportAttemptEnded()
    {
        if (_attemptsRunning > 0)
            _attemptsRunning--;
    }

    public bool TeleportIsAllowed()
    {
        return _attemptsRunning <= 1;
    }
}
