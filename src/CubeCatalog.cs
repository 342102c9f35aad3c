/// <summary>
/// The cube catalog of the match, one instance in the container.
/// </summary>
sealed class CubeCatalog : ICubeCatalog
{
}
