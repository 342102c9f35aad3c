sealed class KillFeedPresenter
{
}
