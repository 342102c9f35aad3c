/// <summary>
/// The pause menu's view, as its controller is handed it.
/// </summary>
internal interface IPauseMenuWidget
{
}
