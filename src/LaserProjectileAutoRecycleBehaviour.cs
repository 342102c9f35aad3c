using UnityEngine;

/// <summary>
/// Returns its laser projectile to the pool it came from whenever the projectile is disabled.
/// </summary>
public class LaserProjectileAutoRecycleBehaviour : MonoBehaviour
{
    LaserProjectileObjectPool _pool;
    LaserProjectileMonoBehaviour _projectileMonoBehaviour;
    string _poolName;

    public void SetPool(LaserProjectileObjectPool pool, string poolName)
    {
        _pool = pool;
        _poolName = poolName;
    }

    public void SetScript(LaserProjectileMonoBehaviour projectile)
    {
        _projectileMonoBehaviour = projectile;
    }

    void OnDisable()
    {
        _pool.Recycle(_projectileMonoBehaviour, _poolName);
    }
}
