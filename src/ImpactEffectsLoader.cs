sealed class ImpactEffectsLoader
{
}
