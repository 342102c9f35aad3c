sealed class PlasmaFactory
{
}
