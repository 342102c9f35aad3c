/// <summary>
/// Every mode is always reported as enabled, whatever the injected service holds.
/// </summary>
sealed class GameModeAvailability
{
    GameModeService _gameModeService;

    [Svelto.IoC.Inject]
    public GameModeService Profile
    {
        private get { return _gameModeService; }
        set
        {
            _gameModeService = value;
        }
    }

    public GameModeAvailabilityState GetAvailability()
    {
        return GameModeAvailabilityState.Enabled;
    }
}
