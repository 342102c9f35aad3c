using UnityEngine;

/// <summary>
/// The projectile prefabs a weapon fires: one for friendly owners, one for enemies.
/// </summary>
public interface IProjectilePrefabComponent
{
    GameObject projectilePrefab { get; }
    GameObject projectilePrefabEnemy { get; }
}
