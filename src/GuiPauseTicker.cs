/*
 * Each tick, toggles the pause menu when the pause button is pressed, unless the GUI's shortcut
 * mode forbids keyboard input, as it does while an error window is shown.
 */
using Svelto.Ticker;

sealed class GuiPauseTicker : ITickable
{
    GuiController _guiController;

    public GuiPauseTicker(GuiController guiController)
    {
        _guiController = guiController;
    }

    public void Tick(float delta)
    {
        if (_guiController.GetShortCutMode() != ShortCutMode.NoKeyboardInputAllowed
            && InputManager.GetInstance().GetButtonDown(StringLookup.Get(1840035134)))
        {
            _guiController.ToggleScreen(GuiScreens.PauseMenu);
        }
    }
}
