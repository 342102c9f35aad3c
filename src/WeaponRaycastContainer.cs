/*
 * Maps integer ids to WeaponRaycast components.
 */
using System.Collections.Generic;

public class WeaponRaycastContainer
{
	private Dictionary<int, WeaponRaycast> _weaponRaycasts = new Dictionary<int, WeaponRaycast>();

	public void RegisterWeaponRaycast(int id, WeaponRaycast weaponRaycast)
	{
		// Dictionary.Add throws if the id is already registered.
		_weaponRaycasts.Add(id, weaponRaycast);
	}

	public void UnregisterWeaponRaycast(int id)
	{
		_weaponRaycasts.Remove(id);
	}

	public WeaponRaycast GetWeaponRaycast(int id)
	{
		// Throws KeyNotFoundException for an id that isn't registered.
		return _weaponRaycasts[id];
	}
}
