using Svelto.IoC;

/// <summary>
/// Whether player input reaches the match: not while a shown screen holds back the keyboard.
/// </summary>
sealed class InputFocusState
{
    [Inject] internal GuiController GuiController { private get; set; }

    public bool HasFocus()
    {
        return GuiController.GetShortCutMode() == ShortCutMode.AnyKeyClear;
    }
}
