internal interface IWeaponOrderProvider
{
}
