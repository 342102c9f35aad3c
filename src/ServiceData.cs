/// <summary>
/// An empty internal sealed class holding no data or members.
/// </summary>
internal sealed class ServiceData
{
}
