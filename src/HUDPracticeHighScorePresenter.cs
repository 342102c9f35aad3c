sealed class HUDPracticeHighScorePresenter
{
}
