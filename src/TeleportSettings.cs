/// <summary>
/// Teleport settings of the match; the teleport engine reads it through a TeleportSettingsReader.
/// </summary>
public class TeleportSettings
{
}
