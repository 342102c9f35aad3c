using Svelto.ObjectPool;

/// <summary>
/// The aeroflak projectiles, pooled by prefab name.
/// </summary>
public class AeroflakProjectileObjectPool : ObjectPool<AeroflakProjectileMonoBehaviour>
{
}
