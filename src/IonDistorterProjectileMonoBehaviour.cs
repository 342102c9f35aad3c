/// <summary>
/// An ion distorter projectile; it keeps the weapon that fired it.
/// </summary>
public class IonDistorterProjectileMonoBehaviour : ProjectileMonoBehaviour
{
    IonDistorterShootingNode _weapon;

    public void SetProjectileParameters(IonDistorterShootingNode weaponShootingNode)
    {
        _weapon = weaponShootingNode;
    }
}
