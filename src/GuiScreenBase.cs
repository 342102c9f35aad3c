/// <summary>
/// Declares what a GUI screen exposes: which screen it is, its top bar and shortcut styles,
/// background and interactivity state, menu state, and calls to hide it or check if it is active.
/// </summary>
internal interface GuiScreenBase : Svelto.ES.Legacy.IComponent
{
    GuiScreens GetScreen();
    TopBarStyle GetTopBarStyle();
    ShortCutMode GetShortCutMode();
    bool IsBackgroundEnabled();
    bool IsInteractable();
    MenuTransitionResult GetMenuState();
    bool Hide();
    void EnableBackground(bool enable);
    bool IsActive();
}
