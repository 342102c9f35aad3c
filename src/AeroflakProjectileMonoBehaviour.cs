/// <summary>
/// An aeroflak projectile; it keeps the weapon that fired it.
/// </summary>
public class AeroflakProjectileMonoBehaviour : ProjectileMonoBehaviour
{
    AeroflakWeaponShootingNode _weapon;

    public void SetProjectileParamaters(AeroflakWeaponShootingNode weaponShootingNode)
    {
        _weapon = weaponShootingNode;
    }
}
