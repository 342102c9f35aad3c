sealed class GuiCommandHandler
{
}
