/// <summary>
/// An empty sealed class holding no state or methods.
/// </summary>
sealed class WeaponEffectsInitialiser
{
}
