/// <summary>
/// A source of player input that the InputEngine is given: it fills its axes of each frame's input.
/// </summary>
internal interface IInputPlugin
{
    void Fill(InputCharacterData input);
}
