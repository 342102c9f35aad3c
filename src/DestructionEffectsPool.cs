sealed class DestructionEffectsPool
{
}
