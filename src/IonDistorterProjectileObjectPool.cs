using Svelto.ObjectPool;

/// <summary>
/// The ion distorter projectiles, pooled by prefab name.
/// </summary>
public class IonDistorterProjectileObjectPool : ObjectPool<IonDistorterProjectileMonoBehaviour>
{
}
