/// <summary>
/// A plasma projectile; it keeps the weapon that fired it.
/// </summary>
public class PlasmaProjectileMonoBehaviour : ProjectileMonoBehaviour
{
    PlasmaWeaponShootingNode _weapon;

    public void SetProjectileParamaters(PlasmaWeaponShootingNode weaponShootingNode)
    {
        _weapon = weaponShootingNode;
    }
}
