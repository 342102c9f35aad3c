using UnityEngine;

/// <summary>
/// A machine's controls, read from each frame of character input it is handed.
/// </summary>
internal sealed class MachineInputWrapper : MonoBehaviour, IMachineControl, CharacterInputBase
{
    public bool toggleLight { get; private set; }

    public void HandleCharacterInput(InputCharacterData data)
    {
        toggleLight = data[CharacterInputAxis.TOGGLE_LIGHT] > 0f;
    }
}
