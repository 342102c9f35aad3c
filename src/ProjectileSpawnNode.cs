using Svelto.ES;

/// <summary>
/// A weapon that launches projectiles: its shot notice, its projectile request and its muzzle.
/// </summary>
public class ProjectileSpawnNode : NodeWithID
{
    public IShootingComponent shootingComponent;
    public IProjectileCreationComponent projectileCreationComponent;
    public IMuzzleFlashComponent muzzleFlashComponent;
}
