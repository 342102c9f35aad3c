/// <summary>
/// Says whether a GUI input shows, hides or toggles its target.
/// </summary>
public enum GuiInputType
{
    Show,
    Hide,
    Toggle
}
