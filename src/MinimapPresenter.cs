sealed class MinimapPresenter : IMinimapPresenter
{
}
