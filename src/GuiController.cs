using System.Collections.Generic;
using Svelto.ES.Legacy;

/// <summary>
/// Shows and hides the scene's screens by their GuiScreens id, one at a time. It is a legacy
/// engine: every GuiScreenBase component added to the root registers under its id. Showing a
/// screen hides the active one and takes the shown screen's shortcut mode; hiding goes back to
/// the default mode.
/// </summary>
internal sealed class GuiController : IEngine, IScreenManager
{
    readonly Dictionary<GuiScreens, GuiScreenBase> _screens = new Dictionary<GuiScreens, GuiScreenBase>();
    readonly List<GuiCommandHandler> _commandHandlers = new List<GuiCommandHandler>();
    GuiScreens _activeScreen = GuiScreens.None;
    ShortCutMode _shortCutMode;

    public void Add(IComponent component)
    {
        GuiScreenBase screen = component as GuiScreenBase;
        if (screen != null)
            _screens[screen.GetScreen()] = screen;
    }

    public void Remove(IComponent component)
    {
        GuiScreenBase screen = component as GuiScreenBase;
        if (screen != null && _screens.ContainsKey(screen.GetScreen()) && _screens[screen.GetScreen()] == screen)
        {
            _screens.Remove(screen.GetScreen());
            if (_activeScreen == screen.GetScreen())
                _activeScreen = GuiScreens.None;
        }
    }

    /// <summary>
    /// Show opens the screen (None just hides the active one); Hide closes the active screen when
    /// it is the one named or None is named; Toggle hides the screen when active, else shows it.
    /// </summary>
    public void HandleGuiInput(GuiScreens screen, GuiInputType inputType)
    {
        switch (inputType)
        {
            case GuiInputType.Show:
                Show(screen);
                break;
            case GuiInputType.Hide:
                if (screen == _activeScreen || screen == GuiScreens.None)
                    HideActiveScreen();
                break;
            case GuiInputType.Toggle:
                if (screen == _activeScreen)
                    HideActiveScreen();
                else
                    Show(screen);
                break;
        }
    }

    public void ToggleScreen(GuiScreens screen)
    {
        HandleGuiInput(screen, GuiInputType.Toggle);
    }

    public GuiScreens GetActiveScreen()
    {
        return _activeScreen;
    }

    /// <summary>
    /// Ready for input when no screen is open or the open one is interactable.
    /// </summary>
    public bool IsReady()
    {
        return _activeScreen == GuiScreens.None || _screens[_activeScreen].IsInteractable();
    }

    public ShortCutMode GetShortCutMode()
    {
        return _shortCutMode;
    }

    public void SetShortCutMode(ShortCutMode mode)
    {
        _shortCutMode = mode;
    }

    /// <summary>
    /// A screen that is not registered, or that fails to open, leaves the active screen closed.
    /// </summary>
    void Show(GuiScreens screen)
    {
        HideActiveScreen();
        GuiScreenBase target;
        if (_activeScreen != GuiScreens.None || !_screens.TryGetValue(screen, out target))
            return;
        if (target.GetMenuState() == MenuTransitionResult.Failed)
            return;
        _activeScreen = screen;
        _shortCutMode = target.GetShortCutMode();
    }

    /// <summary>
    /// A screen whose Hide answers false stays active until it reports itself inactive; it is not
    /// asked to hide again then.
    /// </summary>
    void HideActiveScreen()
    {
        if (_activeScreen == GuiScreens.None)
            return;
        GuiScreenBase screen = _screens[_activeScreen];
        if (screen.IsActive() && !screen.Hide())
            return;
        _activeScreen = GuiScreens.None;
        _shortCutMode = default(ShortCutMode);
    }

    /// <summary>
    /// Keeps the handlers of the screens' commands for as long as the controller lives.
    /// </summary>
    public void RegisterCommands(GuiCommandHandler[] handlers)
    {
        _commandHandlers.AddRange(handlers);
    }

    void IScreenManager.SwitchScreen(ScreenRequest request)
    {
        HandleGuiInput(request.screen, request.inputType);
    }
}
