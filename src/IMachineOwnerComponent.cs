/// <summary>
/// Whether the local player owns the machine.
/// </summary>
public interface IMachineOwnerComponent
{
    bool ownedByMe { get; set; }
}
