/// <summary>
/// The controls a machine reads each frame: toggleLight is held while the light key is down;
/// loadoutSlot is the loadout slot (1 to 5) whose key is down, 0 when none is.
/// </summary>
public interface IMachineControl
{
    bool toggleLight { get; }
    int loadoutSlot { get; }
}
