/// <summary>
/// Declares an empty class with no members.
/// </summary>
internal sealed class EmptyMarker
{
}
