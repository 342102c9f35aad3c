/// <summary>
/// Class with no members; instances carry no data.
/// </summary>
sealed class EmptyPayload
{
}
