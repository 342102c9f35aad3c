/// <summary>
/// Module settings of the match; the module engines read it through ModuleSettingsReaders.
/// </summary>
public class ModuleSettings
{
}
