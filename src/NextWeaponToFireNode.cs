using Svelto.ES;

/// <summary>
/// A weapon in its machine's firing rotation: owner, item, alignment pause, shot notice, firing
/// turn and cube position.
/// </summary>
public class NextWeaponToFireNode : NodeWithID
{
    public IWeaponOwnerComponent ownerComponent;
    public IItemDescriptorComponent itemDescriptorComponent;
    public IAlignmentRectifierComponent alignmentRectifingComponent;
    public IShootingComponent shootingComponent;
    public IFireOrderComponent fireOrderComponent;
    public ICubePositionComponent cubePositionComponent;
}
