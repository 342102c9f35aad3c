/// <summary>
/// A spawned player's character: the controls of its machines, if it has any.
/// </summary>
public sealed class CharacterComponents
{
    public IMachineControl[] machineInput;
}
