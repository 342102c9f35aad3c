/*
 * Returns a plasma projectile to its pool when Unity disables the object, recycling by integer id
 * if one was set, otherwise by pool name; SetPool and SetScript must both run first.
 */
using Simulation;
using UnityEngine;

public class PlasmaProjectileAutoRecycleBehaviour : MonoBehaviour
{
    private PlasmaProjectileObjectPool _pool;
    private PlasmaProjectileMonoBehaviour _projectileMonoBehaviour;


    string _poolName;
    /// <summary>
    /// -1 marks no id, which makes OnDisable recycle by _poolName.
    /// </summary>
    int _id = -1;

    public void SetPool(PlasmaProjectileObjectPool pool)
    {
        this.SetPool(pool, -1);
    }
    public void SetPool(PlasmaProjectileObjectPool pool, int id)
    {
        this._pool = pool;
        this._id = id;
    }

    /// <summary>
    /// Leaves _id as it is, so an id set earlier still takes precedence over this name.
    /// </summary>
    public void SetPool(PlasmaProjectileObjectPool pool, string poolName)
    {
        this._pool = pool;
        this._poolName = poolName;
    }

    public void SetScript(PlasmaProjectileMonoBehaviour script)
    {
        this._projectileMonoBehaviour = script;
    }

    private void OnDisable()
    {
        if (this._id != -1)
        {
            this._pool.Recycle(this._projectileMonoBehaviour, this._id);
        }
        else
        {
            this._pool.Recycle(this._projectileMonoBehaviour, _poolName);
        }
    }
}
