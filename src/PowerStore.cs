sealed class PowerStore
{
}
