using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Resumes play: lifts the interaction block that pauses the game. Injected false, it keeps the
/// game blocked instead.
/// </summary>
internal sealed class ResumeGameCommand : IInjectableCommand<bool>
{
    bool _resume = true;

    [Inject]
    public InteractionBlocker InteractionBlocker { private get; set; }

    public void Execute()
    {
        InteractionBlocker.SetBlocked(!_resume);
    }

    public ICommand Inject(bool resume)
    {
        _resume = resume;
        return this;
    }
}
