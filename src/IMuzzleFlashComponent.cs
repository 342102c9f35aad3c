using UnityEngine;

/// <summary>
/// Where the weapon's muzzle is.
/// </summary>
public interface IMuzzleFlashComponent
{
    Transform muzzleFlashLocation { get; }
}
