sealed class DamageEffectsConfig
{
}
