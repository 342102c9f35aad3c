sealed class NanoFactory
{
}
