using Simulation;
using UnityEngine;

/// <summary>
/// A rocket; it keeps the weapon that fired it, the lock-on at launch and the camera it was aimed
/// from.
/// </summary>
public class RocketLauncherProjectileMonoBehaviour : ProjectileMonoBehaviour
{
    RocketLauncherShootingNode _weapon;
    LockOnData _lockOnData;
    Transform _cameraTransform;

    public void SetProjectileParamaters(RocketLauncherShootingNode weaponShootingNode, LockOnData lockOnData, Transform cameraTransform)
    {
        _weapon = weaponShootingNode;
        _lockOnData = lockOnData;
        _cameraTransform = cameraTransform;
    }
}
