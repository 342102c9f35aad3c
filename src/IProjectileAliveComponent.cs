/// <summary>
/// Raises the projectile's entity id when the projectile is reset, at the end of its flight.
/// </summary>
public interface IProjectileAliveComponent
{
    Dispatcher<IProjectileAliveComponent, int> resetProjectile { get; }
}
