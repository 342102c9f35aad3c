/*
 * Returns a projectile to its pool whenever its GameObject is disabled, keying the pool by numeric
 * id when one other than -1 was set and by pool name otherwise.
 */
using Simulation;
using UnityEngine;

public class AeroflakProjectileAutoRecycleBehaviour : MonoBehaviour
{
    private AeroflakProjectileObjectPool _pool;

    private AeroflakProjectileMonoBehaviour _projectileMonoBehaviour;
    
    private string _poolName;

    /// <summary>
    /// -1 marks no id.
    /// </summary>
    private int _id = -1;

    public void SetPool(AeroflakProjectileObjectPool pool)
    {
        this.SetPool(pool, -1);
    }

    public void SetPool(AeroflakProjectileObjectPool pool, int id)
    {
        this._pool = pool;
        this._id = id;
    }

    /// <summary>
    /// Leaves _id as is, so an earlier id still wins in OnDisable.
    /// </summary>
    public void SetPool(AeroflakProjectileObjectPool pool, string poolName)
    {
        this._pool = pool;
        this._poolName = poolName;
    }

    public void SetScript(AeroflakProjectileMonoBehaviour script)
    {
        this._projectileMonoBehaviour = script;
    }

    /// <summary>
    /// SetPool and SetScript must run first; both fields are used here.
    /// </summary>
    private void OnDisable()
    {
        if (this._id != -1)
        {
            this._pool.Recycle(this._projectileMonoBehaviour, this._id);
        }
        else
        {
            this._pool.Recycle(this._projectileMonoBehaviour, this._poolName);
        }
    }
}
