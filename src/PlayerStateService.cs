/// <summary>
/// The local player's state in the battle as the match last reported it; every base event sent to
/// the overlay carries it.
/// </summary>
static class PlayerStateService
{
    static int _state;

    public static void SetState(int state)
    {
        _state = state;
    }

    public static int GetState()
    {
        return _state;
    }
}
