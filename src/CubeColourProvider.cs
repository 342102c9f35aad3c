sealed class CubeColourProvider
{
}
