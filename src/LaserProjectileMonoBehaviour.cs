/// <summary>
/// A laser (or nano beam) projectile.
/// </summary>
public class LaserProjectileMonoBehaviour : ProjectileMonoBehaviour
{
}
