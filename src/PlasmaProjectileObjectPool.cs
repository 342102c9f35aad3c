using Svelto.ObjectPool;

/// <summary>
/// The plasma projectiles, pooled by prefab name.
/// </summary>
public class PlasmaProjectileObjectPool : ObjectPool<PlasmaProjectileMonoBehaviour>
{
}
