/// <summary>
/// The handlers HandlerRegistry keeps per target.
/// </summary>
internal sealed class Handlers
{
    public delegate void Handler();
}
