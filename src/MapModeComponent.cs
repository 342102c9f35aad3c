sealed class MapModeComponent : IMapMode
{
}
