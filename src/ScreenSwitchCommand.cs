/*
 * Switches screens through the injected screen manager, using the request set by Inject. Data that
 * is not a ScreenRequest becomes null and is passed on as null.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ScreenSwitchCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    private ScreenRequest screenRequest;
    private IScreenManager screenManager;

    [Inject]
    public IScreenManager ScreenManager
    {
        private get { return screenManager; }
        set { screenManager = value; }
    }

    public ICommand Inject(object data)
    {
        screenRequest = data as ScreenRequest;
        return this;
    }

    public void Execute()
    {
        ScreenManager.SwitchScreen(screenRequest);
    }
}
