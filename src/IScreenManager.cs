/// <summary>
/// Switches the screens as requested.
/// </summary>
internal interface IScreenManager
{
    void SwitchScreen(ScreenRequest request);
}
