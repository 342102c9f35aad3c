sealed class HUDPracticeKillsPresenter
{
}
