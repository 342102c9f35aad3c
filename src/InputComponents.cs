/// <summary>
/// Declares three input components: one that handles character input data, one that updates cursor
/// input, and one whose input can be locked.
/// </summary>
internal interface CharacterInputBase : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void HandleCharacterInput(InputCharacterData data);
}

internal interface ICursorInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void UpdateCursorInput();
}

internal interface ComponentBase : IInputComponent, Svelto.ES.Legacy.IComponent
{
    void SetInputLocked(bool locked);
}
