sealed class WeaponOrderProvider : IWeaponOrderProvider
{
}
