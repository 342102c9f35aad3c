/// <summary>
/// The player's ranking stats: the rank and ratio of each subscore, the population and match type
/// they were ranked in, and the relative Elo.
/// </summary>
internal sealed class CheatReportAnswer
{
    public CheatReportAnswer(float[] subscoreRank, float[] subscoreRatio, int populationSize, int matchType, float relativeElo)
    {
        SubscoreRank = subscoreRank;
        SubscoreRatio = subscoreRatio;
        PopulationSize = populationSize;
        MatchType = matchType;
        RelativeElo = relativeElo;
    }

    public float[] SubscoreRank { get; private set; }
    public float[] SubscoreRatio { get; private set; }
    public int PopulationSize { get; private set; }
    public int MatchType { get; private set; }
    public float RelativeElo { get; private set; }
}
