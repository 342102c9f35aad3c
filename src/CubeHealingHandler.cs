sealed class CubeHealingHandler
{
}
