sealed class NetworkWeaponFireSender
{
}
