/*
 * Hands a pooled nano projectile back to its pool when this component is disabled. SetPool stores
 * the pool with either an id or a pool name, and OnDisable recycles by id when one is set,
 * otherwise by name.
 */
using UnityEngine;

public class NanoProjectileAutoRecycleBehaviour : MonoBehaviour
{
	private Simulation.NanoProjectileObjectPool _pool;
	private Simulation.NanoProjectileMonoBehaviour _projectileMonoBehaviour;
	private string _poolName;
	/// <summary>
	/// -1 means no id, so OnDisable recycles by _poolName.
	/// </summary>
	private int _id = -1;

	public NanoProjectileAutoRecycleBehaviour()
	{
	}

	public void SetPool(Simulation.NanoProjectileObjectPool pool)
	{
		this.SetPool(pool, -1);
	}

	public void SetPool(Simulation.NanoProjectileObjectPool pool, int id)
	{
		this._pool = pool;
		this._id = id;
	}

	/// <summary>
	/// Leaves _id untouched, so an id set earlier still takes precedence.
	/// </summary>
	public void SetPool(Simulation.NanoProjectileObjectPool pool, string poolName)
	{
		this._pool = pool;
		this._poolName = poolName;
	}

	public void SetScript(Simulation.NanoProjectileMonoBehaviour projectileMonoBehaviour)
	{
		this._projectileMonoBehaviour = projectileMonoBehaviour;
	}

	/// <summary>
	/// SetPool must have run before the first disable.
	/// </summary>
	private void OnDisable()
	{
		if (this._id != -1)
		{
			this._pool.Recycle(this._projectileMonoBehaviour, this._id);
			return;
		}
		this._pool.Recycle(this._projectileMonoBehaviour, this._poolName);
	}
}
