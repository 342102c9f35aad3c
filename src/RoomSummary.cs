/// <summary>
/// An empty internal sealed class with no members or stored data.
/// </summary>
internal sealed class RoomSummary
{
}
