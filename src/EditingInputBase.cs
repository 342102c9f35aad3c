/*
 * Input component whose implementers receive InputEditingData through HandleEditingInput.
 */
using Svelto.ES.Legacy;

internal interface EditingInputBase : IInputComponent, IComponent
{
    void HandleEditingInput(InputEditingData data);
}
