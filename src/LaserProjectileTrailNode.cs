using Svelto.ES;

/// <summary>
/// A laser projectile: its reset event, its trail and its transform.
/// </summary>
public class LaserProjectileTrailNode : NodeWithID
{
    public IProjectileAliveComponent    projectileAliveComponent;
    public ILaserProjectileTrailEffects trailEffects;
    public ITransformComponent          transformComponent;
}
