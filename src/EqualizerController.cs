sealed class EqualizerController
{
}
