using Svelto.IoC;

/// <summary>
/// Holds the match's settings and resets the match's state.
/// </summary>
internal sealed class MatchManager
{
    GameModeSettings _settings;

    [Inject] public IGameReset GameReset { private get; set; }

    public void ApplySettings(GameModeSettings settings)
    {
        _settings = settings;
    }

    public void Reset()
    {
        GameReset.Reset();
    }
}
