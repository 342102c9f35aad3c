/// <summary>
/// A laser weapon: it asks for projectiles, launches them from its muzzle, plays the effects that
/// follow a shot and costs power to fire.
/// </summary>
public class LaserWeaponShootingNode : WeaponShootingNode
{
    public IProjectileCreationComponent projectileCreationComponent;
    public IMuzzleFlashComponent        muzzleFlashComponent;
    public IAfterEffectsComponent       afterEffectsComponent;
    public IWeaponFireCostComponent     weaponFireCostComponent;
}
