/*
 * Starts a match in a fixed order. It resets the game, then builds a prepare command, injects the
 * local target id into it and runs it, then builds and runs a resume command. Each command is
 * built fresh from the injected builder.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class MatchStartupCommand : ICommand
{
    private CommandBuilder objectFactory;
    private ITargetLookup targetLookup;
    private IGameReset gameReset;

    [Inject]
    public CommandBuilder ObjectFactory
    {
        private get { return objectFactory; }
        set { objectFactory = value; }
    }

    [Inject]
    public ITargetLookup TargetLookup
    {
        private get { return targetLookup; }
        set { targetLookup = value; }
    }

    [Inject]
    public IGameReset GameReset
    {
        private get { return gameReset; }
        set { gameReset = value; }
    }

    public void Execute()
    {
        GameReset.Reset();
        PrepareMatchCommand prepareCommand = ObjectFactory.Build<PrepareMatchCommand>();
        prepareCommand.Inject(TargetLookup.GetLocalTargetId());
        prepareCommand.Execute();
        ResumeGameCommand resumeCommand = ObjectFactory.Build<ResumeGameCommand>();
        resumeCommand.Execute();
    }
}
