using UnityEngine;

/// <summary>
/// A laser projectile's trail, whether it still has to be cleared, and the countdown after which
/// the projectile is hidden.
/// </summary>
public interface ILaserProjectileTrailEffects
{
    TrailRenderer trailRenderer { get; }
    float defaultTrailTime { get; }
    bool trailResetNeeded { get; set; }
    float disableCountdown { get; set; }
}
