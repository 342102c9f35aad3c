/// <summary>
/// The signals the login screen's widgets bubble up to the Login screen.
/// </summary>
internal static class LoginSignals
{
    public const string LoginButtonClicked = "LoginButtonClicked";
}
