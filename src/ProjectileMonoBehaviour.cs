using UnityEngine;

/// <summary>
/// A pooled projectile, set going from where it is fired.
/// </summary>
public class ProjectileMonoBehaviour : MonoBehaviour
{
    /// <summary>
    /// Places the projectile at the origin, facing along the direction, for the weapon that fires
    /// it.
    /// </summary>
    public void SetGenericProjectileParamaters(WeaponShootingNode weaponShootingNode, Vector3 origin, Vector3 direction)
    {
        transform.position = origin;
        transform.rotation = Quaternion.LookRotation(direction);
    }
}
