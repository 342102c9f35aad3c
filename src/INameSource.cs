/// <summary>
/// Returns a name string through one parameterless call.
/// </summary>
internal interface INameSource
{
    string GetName();
}
