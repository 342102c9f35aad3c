/*
 * Hands a rocket projectile back to its pool whenever Unity disables this GameObject, keyed by an
 * integer id when one was given and by a pool name otherwise; SetPool and SetScript must run
 * before the first disable.
 */
using UnityEngine;
using Simulation;

/// <summary>
/// Recycle RocketLauncherProjectileMonoBehaviour when it gets disabled
/// </summary>
public class RocketLauncherProjectileAutoRecycleBehaviour : MonoBehaviour
{

    RocketLauncherProjectileObjectPool _pool;
    RocketLauncherProjectileMonoBehaviour _projectileMonoBehaviour;
    string _poolName;
    /// <summary>
    /// -1 means no id, which sends OnDisable down the pool-name path.
    /// </summary>
    int _id = -1;

    public void SetPool(RocketLauncherProjectileObjectPool pool)
    {
        SetPool(pool, -1);
    }

    public void SetPool(RocketLauncherProjectileObjectPool pool, int id)
    {
        _pool = pool;
        _id = id;
    }

    /// <summary>
    /// _id is left as it is, so an id other than -1 set earlier still takes precedence over this
    /// name.
    /// </summary>
    public void SetPool(RocketLauncherProjectileObjectPool pool, string poolName)
    {
        _pool = pool;
        _poolName = poolName;
    }

    public void SetScript(RocketLauncherProjectileMonoBehaviour projectile)
    {
        _projectileMonoBehaviour = projectile;
    }

    void OnDisable()
    {
        // After SetPool(pool, 3), this recycles under id 3; after SetPool(pool), it uses
        // _poolName.
        if (_id != -1)
        {
            _pool.Recycle(_projectileMonoBehaviour, _id);
        }
        else
        {
            _pool.Recycle(_projectileMonoBehaviour, _poolName);
        }
    }

}
