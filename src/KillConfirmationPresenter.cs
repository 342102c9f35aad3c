sealed class KillConfirmationPresenter
{
}
