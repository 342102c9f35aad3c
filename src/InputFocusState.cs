sealed class InputFocusState
{
}
