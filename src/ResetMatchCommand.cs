/*
 * Resets a match from injected data: it applies the new match settings, resets the match manager,
 * finishes the lobby countdown and clears the tracked game state, in that order.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ResetMatchCommand : IInjectableCommand<object>
{
    ResetMatchData _resetData;

    [Inject] public MatchManager MatchService { private get; set; }
    [Inject] public LobbyCountdown LobbyCountdown { private get; set; }
    [Inject] public MatchStateTracker GameStateService { private get; set; }

    public ICommand Inject(object data)
    {
        _resetData = data as ResetMatchData;
        return this;
    }

    public void Execute()
    {
        MatchService.ApplySettings(_resetData.matchSettings);
        MatchService.Reset();
        LobbyCountdown.Finish();
        GameStateService.Clear();
    }
}
