/// <summary>
/// Pairs a name with an enabled flag.
/// </summary>
struct NamedFlag
{
	public string Name;

	public bool IsEnabled;

	public NamedFlag(string name, bool isEnabled)
	{
		Name = name;

		IsEnabled = isEnabled;
	}
}
