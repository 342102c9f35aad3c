/// <summary>
/// The error texts of the static configuration. Each is a format: {0} is the error's tag, then the
/// localized text of its key, then {1}, the detail.
/// </summary>
internal static class StaticConfigurationData
{
    public static string GetErrorMessage(string key)
    {
        return "{0}: " + StringTableBase<StringTable>.Instance.GetString(key) + " {1}";
    }
}
