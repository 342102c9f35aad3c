sealed class LaserFactory
{
}
