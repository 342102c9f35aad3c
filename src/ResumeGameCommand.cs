using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Resumes play: lifts the interaction block that pauses the game.
/// </summary>
internal sealed class ResumeGameCommand : ICommand
{
    [Inject]
    public InteractionBlocker InteractionBlocker { private get; set; }

    public void Execute()
    {
        InteractionBlocker.SetBlocked(false);
    }
}
