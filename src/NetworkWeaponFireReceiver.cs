sealed class NetworkWeaponFireReceiver
{
}
