sealed class AllyMarkerManager
{
}
