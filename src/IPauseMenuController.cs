/// <summary>
/// The pause menu's controller, as its widget sees it.
/// </summary>
internal interface IPauseMenuController
{
}
