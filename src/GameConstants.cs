/// <summary>
/// Values of the system mode settings.
/// </summary>
internal static class GameConstants
{
    public const string MAINTENANCE_MODE = "maintenance";
    public const string OFF = "off";
}
