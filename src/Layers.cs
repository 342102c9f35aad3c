/// <summary>
/// Layers of the battle scene besides adq's.
/// </summary>
static class Layers
{
    /// <summary>
    /// Objects that clicks and the tesla ram pass through.
    /// </summary>
    public const int IGNORETIBERIUMCLICK = 11;
}
