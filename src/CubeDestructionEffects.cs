sealed class CubeDestructionEffects
{
}
