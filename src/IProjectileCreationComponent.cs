using UnityEngine;

/// <summary>
/// Raises the weapon id when the weapon asks for a projectile, to be launched along
/// launchDirection.
/// </summary>
public interface IProjectileCreationComponent
{
    Dispatcher<IProjectileCreationComponent, int> createProjectile { get; }
    Vector3 launchDirection { get; set; }
}
