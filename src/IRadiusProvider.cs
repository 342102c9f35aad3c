/// <summary>
/// Returns a float radius multiplier through one parameterless call.
/// </summary>
internal interface IRadiusProvider
{
    float GetRadiusMultiplier();
}
