/// <summary>
/// Input plugin for machine movement and its light.
/// </summary>
sealed class MovementInputPlugin : IInputPlugin
{
    public void Fill(InputCharacterData input)
    {
        input.Read(CharacterInputAxis.HORIZONTAL, CharacterInputAxis.VERTICAL, CharacterInputAxis.JUMP,
            CharacterInputAxis.CROUCH, CharacterInputAxis.TOGGLE_LIGHT);
    }
}
