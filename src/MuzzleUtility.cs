using UnityEngine;

/// <summary>
/// Where a weapon's shots start.
/// </summary>
static class MuzzleUtility
{
    public static Vector3 GetMuzzlePosition(IMuzzleFlashComponent muzzleFlashComponent)
    {
        return muzzleFlashComponent.muzzleFlashLocation.position;
    }
}
