using Svelto.ObjectPool;

/// <summary>
/// The laser projectiles, pooled by prefab name.
/// </summary>
public class LaserProjectileObjectPool : ObjectPool<LaserProjectileMonoBehaviour>
{
}
