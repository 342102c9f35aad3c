using UnityEngine;

/// <summary>
/// The components of a laser projectile that its trail node reads: its transform, its trail with
/// the trail's usual time, and the dispatcher raised when the projectile is reset at the end of
/// its flight (made on wake, so each copy of the prefab gets its own).
/// </summary>
public sealed class LaserProjectileComponents : MonoBehaviour, IProjectileAliveComponent,
    ILaserProjectileTrailEffects, ITransformComponent
{
    public Dispatcher<IProjectileAliveComponent, int> resetProjectile { get; private set; }
    public TrailRenderer trailRenderer { get; set; }
    public float defaultTrailTime { get; set; }
    public bool trailResetNeeded { get; set; }
    public float disableCountdown { get; set; }
    public Transform T { get { return transform; } }

    void Awake()
    {
        resetProjectile = new Dispatcher<IProjectileAliveComponent, int>(this);
    }
}
