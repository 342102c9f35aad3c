/// <summary>
/// The team bases' index, one instance in the container.
/// </summary>
internal sealed class TeamBaseIndex
{
}
