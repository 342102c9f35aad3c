sealed class EnemyMarkerManager
{
}
