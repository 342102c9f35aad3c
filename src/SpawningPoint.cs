/// <summary>
/// An empty internal sealed class holding no data.
/// </summary>
internal sealed class SpawningPoint
{
}
