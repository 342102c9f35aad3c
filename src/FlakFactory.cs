sealed class FlakFactory
{
}
