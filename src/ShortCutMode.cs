/// <summary>
/// Which keyboard shortcuts a shown screen lets through. AnyKeyClear is 0, the default.
/// </summary>
internal enum ShortCutMode
{
    AnyKeyClear,
    OnlyEsc,
    NoKeyboardInputAllowed
}
