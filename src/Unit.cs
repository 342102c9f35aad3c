/// <summary>
/// An empty sealed class with no members or state.
/// </summary>
sealed class Unit
{
}
