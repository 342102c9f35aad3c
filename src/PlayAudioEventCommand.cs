/*
 * Plays an audio event by name. Inject stores the string, and Execute passes it to the injected
 * message service, so Inject must run first.
 */
using Simulation;
using Svelto.Command;
using Svelto.IoC;

internal sealed class PlayAudioEventCommand : IInjectableCommand<string> {
    string message;

    [Svelto.IoC.Inject]
    internal MessageService Messages {
        private get { return messages; }
        set { messages = value; }
    }
    private MessageService messages;

    public void Execute() {
        Messages.PlayAudioEvent(message);
    }

    public ICommand Inject(string a) {
        message = a;
        return this;
    }
}
