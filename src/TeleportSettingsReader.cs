/// <summary>
/// Reads the TeleportSettings instance it wraps.
/// </summary>
public class TeleportSettingsReader
{
    readonly TeleportSettings _settings;

    public TeleportSettingsReader(TeleportSettings settings)
    {
        _settings = settings;
    }
}
