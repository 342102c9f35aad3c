sealed class PracticeModeController
{
}
