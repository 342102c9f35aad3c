/// <summary>
/// Keys of the fallback config and of the string and error tables.
/// </summary>
internal static class GameDataKeys
{
    public const string SYSTEM_MODE = "SystemMode";
    public const string MAINTENANCE_MODE = "MaintenanceMode";
    public const string MAINTENANCE_STOP_MESSAGE = "MaintenanceStopMessage";
}
