/*
 * Screen wrapper around a generic error dialogue, occupying the Info slot with no top bar, no
 * keyboard shortcuts and no background. ShowError stores the data and asks the GUI controller to
 * show Info. The show path calls GetMenuState, which opens the dialogue with that data.
 * SetDialogue must run before GetMenuState or Hide, since both use the dialogue directly.
 */
using Svelto.IoC;

internal sealed class ErrorDialogScreen : GuiScreenBase, Svelto.ES.Legacy.IComponent
{
    GenericErrorDialogue _dialogue;
    GenericErrorData _errorData;

    [Inject] internal GuiController GuiService { private get; set; }

    public MenuTransitionResult GetMenuState()
    {
        // Fails until ShowError has stored data. The data is kept after closing, so a later show
        // reopens the last error.
        if (_errorData != null)
        {
            _dialogue.Open(_errorData);
            return MenuTransitionResult.Succeeded;
        }

        return MenuTransitionResult.Failed;
    }

    public bool Hide()
    {
        _dialogue.Close();
        return true;
    }

    public bool IsActive()
    {
        // Lets the GUI ask about activity before SetDialogue has supplied a dialogue.
        if (_dialogue == null)
        {
            return false;
        }

        return _dialogue.isOpen;
    }

    public GuiScreens GetScreen()
    {
        return GuiScreens.Info;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }

    public bool IsInteractable()
    {
        return true;
    }

    public bool IsBackgroundEnabled()
    {
        return false;
    }

    public void EnableBackground(bool enable)
    {
    }

    internal void SetDialogue(GenericErrorDialogue dialogue)
    {
        _dialogue = dialogue;
    }

    /// <summary>
    /// The data is stored before the show request is raised, since the show path calls GetMenuState,
    /// which reads it.
    /// </summary>
    public void ShowError(GenericErrorData errorData)
    {
        _errorData = errorData;
        GuiService.HandleGuiInput(GuiScreens.Info, GuiInputType.Show);
    }
}
