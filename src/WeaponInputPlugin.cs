/// <summary>
/// Input plugin for the weapons, modules and loadout slots; they take no input while the cursor is
/// out of its default mode.
/// </summary>
sealed class WeaponInputPlugin : IInputPlugin
{
    readonly ICursorMode _cursorMode;

    public WeaponInputPlugin(ICursorMode cursorMode)
    {
        _cursorMode = cursorMode;
    }

    public void Fill(InputCharacterData input)
    {
        if (_cursorMode.currentMode == CursorMode.Default)
            input.Read(CharacterInputAxis.FIRE_1, CharacterInputAxis.FIRE_2, CharacterInputAxis.PULSE_AR,
                CharacterInputAxis.RELOAD, CharacterInputAxis.SELECT_CUBE, CharacterInputAxis.OVERCLOCK_LEVEL_UP,
                CharacterInputAxis.OVERCLOCK_LEVEL_DOWN, CharacterInputAxis.SELECT_LOADOUT_SLOT_1,
                CharacterInputAxis.SELECT_LOADOUT_SLOT_2, CharacterInputAxis.SELECT_LOADOUT_SLOT_3,
                CharacterInputAxis.SELECT_LOADOUT_SLOT_4, CharacterInputAxis.SELECT_LOADOUT_SLOT_5);
    }
}
