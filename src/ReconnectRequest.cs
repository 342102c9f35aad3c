/// <summary>
/// Joins the world's room again, after a world switch.
/// </summary>
internal sealed class ReconnectRequest : StartupRequest
{
}
