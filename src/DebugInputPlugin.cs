/// <summary>
/// Input plugin for the keys that drive no machine: the score board and the surrender vote.
/// </summary>
sealed class DebugInputPlugin : IInputPlugin
{
    public void Fill(InputCharacterData input)
    {
        input.Read(CharacterInputAxis.SHOW_SCORE, CharacterInputAxis.ACCEPT_SURRENDER, CharacterInputAxis.DECLINE_SURRENDER);
    }
}
