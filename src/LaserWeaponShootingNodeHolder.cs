using Svelto.ES;

/// <summary>
/// Registers a LaserWeaponShootingNode built from this GameObject's components.
/// </summary>
public sealed class LaserWeaponShootingNodeHolder : UnityNodeHolder<LaserWeaponShootingNode>
{
}
