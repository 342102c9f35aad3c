using Svelto.ES;

/// <summary>
/// A tesla ram: its pose and rest pose, its target, owner, item, effects, damage and fire cost.
/// </summary>
public class TeslaRamNode : NodeWithID
{
    public ITransformComponent transformComponent;
    public IInitialTeslaPositionComponent teslaPosComponent;
    public IWeaponActiveComponent weaponActiveComponent;
    public ITeslaTargetComponent teslaTargetComponent;
    public IWeaponOwnerComponent weaponOwnerComponent;
    public ITeslaEffectComponent effectComponent;
    public IItemDescriptorComponent itemDescriptorComponent;
    public IShootingComponent shootingComponent;
    public ICameraShakeComponent cameraShakeComponent;
    public IWeaponFireCostComponent weaponFireCostComponent;
    public IProjectileDamageStatsComponent damageStatsComponent;
    public ICubePositionComponent cubePositionComponent;
    public IHitSomethingComponent hitSomethingComponent;
}
