using UnityEngine;

/// <summary>
/// A machine's controls, read from each frame of character input it is handed. The fire inputs go
/// to the machine's input component beside it.
/// </summary>
internal sealed class MachineInputWrapper : MonoBehaviour, IMachineControl, CharacterInputBase
{
    public bool toggleLight { get; private set; }
    public int loadoutSlot { get; private set; }

    public void HandleCharacterInput(InputCharacterData data)
    {
        toggleLight = data[CharacterInputAxis.TOGGLE_LIGHT] > 0f;
        loadoutSlot = 0;
        for (int slot = 5; slot >= 1; slot--)
            if (data[CharacterInputAxis.SELECT_LOADOUT_SLOT_1 + slot - 1] > 0f)
                loadoutSlot = slot;
        IMachineInputComponent machineInput = GetComponent<IMachineInputComponent>();
        machineInput.fire1 = data[CharacterInputAxis.FIRE_1];
        machineInput.fire2 = data[CharacterInputAxis.FIRE_2];
    }
}
