/// <summary>
/// An empty sealed class with no state or behaviour.
/// </summary>
sealed class WeaponAimController
{
}
