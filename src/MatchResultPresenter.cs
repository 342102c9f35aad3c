sealed class MatchResultPresenter
{
}
