/// <summary>
/// The A/B tests the server puts players in.
/// </summary>
internal static class ABTesting
{
    /// <summary>
    /// A test and the player's group in it.
    /// </summary>
    public sealed class TestInfo
    {
        public TestInfo(string name, string group)
        {
            this.name = name;
            this.group = group;
        }

        public string name { get; private set; }
        public string group { get; private set; }
    }
}
