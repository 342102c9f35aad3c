/// <summary>
/// How the top bar is shown with a screen.
/// </summary>
internal enum TopBarStyle
{
    OffScreen
}
