/// <summary>
/// The A/B test the signed-in player is in.
/// </summary>
internal static class AbTestSettings
{
    public static ABTesting.TestInfo TestConfig;
}
