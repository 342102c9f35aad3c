/// <summary>
/// Input plugin for the weapons.
/// </summary>
sealed class WeaponInputPlugin : IInputPlugin
{
}
