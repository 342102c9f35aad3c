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

    /// <summary>
    /// Takes the stats in the order of the server's table (the item's number first); the game reads
    /// the five that follow it.
    /// </summary>
    public WeaponStatsData(params object[] stats)
    {
        cooldownBetweenShots = (float)stats[1];
        manaCost = (float)stats[2];
        shieldLifetime = (float)stats[3];
        toInvisibleDuration = (float)stats[4];
        toVisibleDuration = (float)stats[5];
    }
}
