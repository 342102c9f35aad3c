/// <summary>
/// The controls a machine reads each frame: toggleLight is held while the light key is down.
/// </summary>
public interface IMachineControl
{
    bool toggleLight { get; }
}
