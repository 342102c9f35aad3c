using System.Collections.Generic;

/// <summary>
/// The shields' stats, one entry per shield in each list: lifetime, cooldown, effect name and id.
/// </summary>
internal sealed class ShieldStatsAnswer
{
    public readonly List<float> lifetimes;
    public readonly List<uint> cooldowns;
    public readonly List<string> effects;
    public readonly List<uint> ids;

    public ShieldStatsAnswer(List<float> lifetimes, List<uint> cooldowns, List<string> effects, List<uint> ids)
    {
        this.lifetimes = lifetimes;
        this.cooldowns = cooldowns;
        this.effects = effects;
        this.ids = ids;
    }
}
