/// <summary>
/// The field names of the sign-in service's answer.
/// </summary>
internal static class Constants
{
    public const string USERNAME = "username";
    public const string AUTHENTICATION_USER_DATA = "userData";
    public const string AUTHENTICATION_MODERATOR = "moderator";
    public const string PERMISSIONS = "permissions";
    public const string AUTHENTICATION_STEAM = "steamId";
    public const string AUTHENTICATION_PLAYER_IO = "playerIO";
    public const string AUTHENTICATION_PLAYER_IO_USERID = "userId";
    public const string AUTHENTICATION_PLAYER_IO_AUTH_TOKEN = "authToken";
}
