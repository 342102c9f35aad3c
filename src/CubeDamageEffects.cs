sealed class CubeDamageEffects
{
}
