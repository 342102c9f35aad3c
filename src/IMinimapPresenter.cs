internal interface IMinimapPresenter
{
}
