/// <summary>
/// A weapon's or module's stats as the server sends them.
/// </summary>
internal sealed class WeaponStatsData
{
    public float cooldownBetweenShots;
    public float manaCost;
    public float shieldLifetime;
    public float toInvisibleDuration;
    public float toVisibleDuration;
}
