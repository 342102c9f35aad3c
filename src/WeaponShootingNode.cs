using Svelto.ES;

/// <summary>
/// What every projectile weapon has: its owner and the projectile prefabs it fires.
/// </summary>
public class WeaponShootingNode : NodeWithID
{
    public IWeaponOwnerComponent      weaponOwner;
    public IProjectilePrefabComponent projectilePrefabComponent;
}
