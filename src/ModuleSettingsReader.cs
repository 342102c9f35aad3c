/// <summary>
/// Reads the ModuleSettings instance it wraps.
/// </summary>
public class ModuleSettingsReader
{
    readonly ModuleSettings _settings;

    public ModuleSettingsReader(ModuleSettings settings)
    {
        _settings = settings;
    }
}
