/// <summary>
/// A screen to show, hide or toggle.
/// </summary>
internal sealed class ScreenRequest
{
    public ScreenRequest(GuiScreens screen, GuiInputType inputType)
    {
        this.screen = screen;
        this.inputType = inputType;
    }

    public GuiScreens screen { get; private set; }
    public GuiInputType inputType { get; private set; }
}
