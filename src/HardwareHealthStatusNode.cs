using Svelto.ES;

/// <summary>
/// A weapon's or module's health events with its item kind.
/// </summary>
public class HardwareHealthStatusNode : NodeWithID
{
    public IWeaponHealthStatusComponent healthStatusComponent;
    public IItemDescriptorComponent itemDescriptorComponent;
}
