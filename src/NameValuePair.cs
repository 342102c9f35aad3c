/// <summary>
/// Holds a string key and a string value, both null by default.
/// </summary>
internal struct NameValuePair
{
    public string Key;
    public string Value;
}
