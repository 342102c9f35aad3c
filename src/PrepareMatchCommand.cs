using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Readies a player slot for the match: the player becomes a target of the session.
/// </summary>
internal sealed class PrepareMatchCommand : IInjectableCommand<int>
{
    int _playerId;

    [Inject] public SessionState SessionState { private get; set; }

    public ICommand Inject(int playerId)
    {
        _playerId = playerId;
        return this;
    }

    public void Execute()
    {
        SessionState.AddTarget(TargetType.Player, _playerId);
    }
}
