using System;

/// <summary>
/// Tells its listeners of each camera shake: whether a hit was taken and whether a weapon was
/// fired.
/// </summary>
sealed class CameraShakeNotifier
{
    public event Action<bool, bool> onShake;

    public void Trigger(bool hitTaken, bool weaponFired)
    {
        if (onShake != null)
            onShake(hitTaken, weaponFired);
    }
}
