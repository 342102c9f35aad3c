/// <summary>
/// An empty sealed class; it declares no fields or methods.
/// </summary>
sealed class ScoreboardPresenter
{
}
