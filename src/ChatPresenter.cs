sealed class ChatPresenter
{
}
