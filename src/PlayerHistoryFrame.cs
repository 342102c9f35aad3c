/// <summary>
/// A snapshot of a player's state at one frame, kept in its history.
/// </summary>
internal abstract class PlayerHistoryFrame
{
}
