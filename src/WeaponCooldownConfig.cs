/// <summary>
/// An empty sealed class with no members.
/// </summary>
sealed class WeaponCooldownConfig
{
}
