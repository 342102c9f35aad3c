sealed class WeaponStatsLoader
{
}
