using Svelto.ObjectPool;

/// <summary>
/// The rocket launcher projectiles, pooled by prefab name.
/// </summary>
public class RocketLauncherProjectileObjectPool : ObjectPool<RocketLauncherProjectileMonoBehaviour>
{
}
