using Svelto.ES;

/// <summary>
/// Registers a LaserProjectileTrailNode built from this GameObject's components.
/// </summary>
public sealed class LaserProjectileTrailNodeHolder : UnityNodeHolder<LaserProjectileTrailNode>
{
}
